// Stand-in for SelectiveBlurEffect, a camera image effect that blurs the picture: nothing is drawn; it keeps its strength.
using UnityEngine;

public class SelectiveBlurEffect : MonoBehaviour
{
    public float blurPower;
}
