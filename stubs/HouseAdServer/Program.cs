// Stands in for the house-ad server that HouseAd asks: md.request.php answers
// "<name>-vg-<click url>-vg-<banner url>" for the next ad of its list, the banner url a blank
// PNG and the click url with "&givelink=1" the ad's store link. It also takes proxy-form
// requests, as the engine's WWW sends through UNITY_WWW_PROXY.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace HouseAdServer
{
    /// <summary>
    /// A small HTTP server of two house ads, served in turn.
    /// </summary>
    public static class Program
    {
        private static readonly string[][] ads =
        {
            new[] { "House Ad 1", "market://details?id=com.example.housead1" },
            new[] { "House Ad 2", "market://details?id=com.example.housead2" },
        };

        private static readonly byte[] banner = BlankPng(300, 250);

        private static int nextAd;

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("House-ad server on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on the port for any host name, so requests through a proxy are answered too.
        /// </summary>
        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            _ = Serve(listener);
            return listener;
        }

        /// <summary>
        /// Answers requests until the listener is stopped.
        /// </summary>
        private static async Task Serve(HttpListener listener)
        {
            while (true)
            {
                Answer(await listener.GetContextAsync());
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            Uri url = context.Request.Url;
            string host = url.GetLeftPart(UriPartial.Authority);
            byte[] body;
            if (url.AbsolutePath == "/banner.png")
            {
                context.Response.ContentType = "image/png";
                body = banner;
            }
            else if (url.AbsolutePath == "/md.request.php" && context.Request.QueryString["givelink"] == "1")
            {
                body = Encoding.UTF8.GetBytes(ads[int.Parse(context.Request.QueryString["ad"])][1]);
            }
            else if (url.AbsolutePath == "/md.request.php")
            {
                int ad = nextAd++ % ads.Length;
                body = Encoding.UTF8.GetBytes(ads[ad][0] + "-vg-" + host + "/md.request.php?ad=" + ad + "-vg-" + host + "/banner.png");
            }
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
            Console.WriteLine("House-ad server: " + url + " -> " + context.Response.StatusCode);
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }

        /// <summary>
        /// A white RGB PNG: signature, IHDR, one zlib IDAT of unfiltered rows, IEND.
        /// </summary>
        private static byte[] BlankPng(int width, int height)
        {
            MemoryStream rows = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(rows, CompressionLevel.Optimal))
            {
                byte[] row = new byte[1 + width * 3];
                Array.Fill(row, (byte)255, 1, width * 3);
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row);
                }
            }
            byte[] header = { 0, 0, 0, 0, 0, 0, 0, 0, 8, 2, 0, 0, 0 };
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", rows.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Writes length, type, data and the CRC-32 of type and data.
        /// </summary>
        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            data.CopyTo(typed, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
                }
            }
            byte[] number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(typed);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }
}
