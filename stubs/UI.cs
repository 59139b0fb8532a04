// Stand-in for Unity's UI: Text, Image and Button, pressed by the host.
using System;

namespace UnityEngine.UI;

public class Text : Behaviour {
    public string text;
}

public class Image : Behaviour {

    float fill = 1;

    public float fillAmount {
        get { return fill; }
        set { fill = Mathf.Clamp(value, 0, 1); }
    }

}

public class Button : Behaviour {
    public bool interactable = true;
    public Action onClick;
}
