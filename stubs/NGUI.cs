// Stand-in for the NGUI tweens: components that hold their play style and on/off state; nothing animates.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop }

    public Style style = Style.Loop;
}

public class TweenScale : UITweener { }

public class TweenRotation : UITweener { }
