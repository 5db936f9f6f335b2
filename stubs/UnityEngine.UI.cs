// Stand-in for Unity's UI package (UnityEngine.UI): widgets that hold their values.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0, 1); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
