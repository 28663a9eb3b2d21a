/*
 * Shows a house-ad banner on a button: StartAds fetches an ad response, splits it into a click URL
 * and an image URL, and loads the image into a RawImage sized to the serialized dimensions. A
 * later click asks the server for the target link and opens it, using the click URL saved while
 * loading.
 */
using System;
using System.Collections;
using Bus_UI;
using UnityEngine;
using UnityEngine.UI;

public class HouseAd : OverrideButton
{
    Texture2D bannerimg;
    string bannerurl = String.Empty;
    
    [SerializeField]
    int banner_width = 300;
    [SerializeField]
    int banner_height = 250;
    
    bool shownAd;
    
    public void StartAds()
    {
        if (shownAd == false)
        {
            // Marks the ad shown only if the object is active, so a call made while inactive
            // leaves a later call free to start loading.
            shownAd = gameObject.activeSelf;
            
            if (gameObject.activeSelf == true)
                StartCoroutine(loadbanner());
        }
    }

    protected override void ButtonClick()
    {
        base.ButtonClick();
        StartCoroutine(OpenGameInBanner());
    }

    IEnumerator loadbanner()
    {
        
        WWW www = new WWW("http://mads.welbevel.example/md.request.php?s=YOUR_SITE_ID&o=YOUR_PUBLISHER_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        yield return www;

        string[] arr = www.text.Split(new string[] {"-vg-"},StringSplitOptions.None);

        // Needs at least three parts: part 1 becomes the click URL, part 2 the image address.
        if (arr.Length > 2)
        {
            bannerurl = arr[1];
            www = new WWW(arr[2]);
            bannerimg = new Texture2D(banner_width,banner_height , TextureFormat.RGB24, false);
            yield return www;

            www.LoadImageIntoTexture(bannerimg);

            RawImage uiTexture = gameObject.GetComponent<RawImage>();
            if (uiTexture == null)
            {
                uiTexture = gameObject.AddComponent<RawImage>();
            }
            RectTransform rectangle = gameObject.GetComponent<RectTransform>();
            if (rectangle != null)
            {
                rectangle.sizeDelta = new Vector2(banner_width,banner_height);
            }

            uiTexture.texture = bannerimg;
        }

        else
        {
            Debug.LogError("Wrong www.text returned, www text = "+www.text);
        }

    }

    IEnumerator OpenGameInBanner()
    {
        // A click before a banner has loaded only runs the base click behaviour.
        if (bannerurl != String.Empty)
        {

            WWW www = new WWW(bannerurl + "&givelink=1");
            yield return www;

            Application.OpenURL(www.text);
        }
        
    }
}
