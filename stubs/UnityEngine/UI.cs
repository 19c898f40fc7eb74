// Stand-in of the Unity engine: the UI components. Nothing is drawn; the host's "show" reads their state.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class RawImage : Behaviour
    {
        public Texture2D texture;
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// Unity's Button also has an onClick event; this one has none.
        /// </summary>
        public bool interactable = true;
        public Image image;
    }

    /// <summary>value is kept within minValue..maxValue.</summary>
    public class Slider : Behaviour
    {
        float min, max = 1, current;
        public bool interactable = true;

        public float minValue { get => min; set { min = value; this.value = current; } }

        public float maxValue { get => max; set { max = value; this.value = current; } }

        public float value { get => current; set => current = value < min ? min : value > max ? max : value; }
    }

    /// <summary>Turning a toggle on turns the others of its group off.</summary>
    public class Toggle : Behaviour
    {
        internal bool on;
        ToggleGroup toggleGroup;
        public bool interactable = true;

        public ToggleGroup group
        {
            get => toggleGroup;
            set { toggleGroup?.toggles.Remove(this); toggleGroup = value; value?.toggles.Add(this); }
        }

        public bool isOn
        {
            get => on;
            set
            {
                // Unlike Unity's Toggle, setting isOn here raises no onValueChanged event.
                on = value;
                if (value && toggleGroup != null)
                    foreach (Toggle other in toggleGroup.toggles) if (other != this) other.on = false;
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public void SetAllTogglesOff()
        {
            foreach (Toggle t in toggles) t.on = false;
        }
    }
}
