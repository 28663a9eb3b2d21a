// Stands in for the Unity engine: UnityEvent and the UI components (Text, Image, RawImage,
// Button) that the game's screens use. Nothing is drawn; the host reads their values.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        /// <summary>Calls each listener; an exception is printed and the next one is called.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception in a listener: " + e);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;

        /// <summary>The listeners added at run time; a copy starts with none.</summary>
        [NonSerialized] public UnityEvent onClick = new UnityEvent();
    }
}
