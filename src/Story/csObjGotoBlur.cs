/*
 * Lines up blurred copies with their source images: each public setter copies a UITexture's or
 * SsSprite's position and scale onto one of four serialized targets. Position is in world space
 * but scale is local, so the copy matches in size only when both parents have the same scale.
 */
using UnityEngine;


// ぼかした複製. 元の画像と同じ位置と大きさに置く.
public class csObjGotoBlur : MonoBehaviour
{
    [SerializeField] private UITexture _tex;
    [SerializeField] private UITexture _tex2;
    [SerializeField] private SsSprite _ss;
    [SerializeField] private SsSprite _ss2;

    public void setTexPosAndScale( UITexture tex ) { setPosAndScale( _tex.transform, tex.transform ); }
    public void setTex2PosAndScale( UITexture tex ) { setPosAndScale( _tex2.transform, tex.transform ); }
    public void setSsPosAndScale( SsSprite ss ) { setPosAndScale( _ss.transform, ss.transform ); }
    public void setSs2PosAndScale( SsSprite ss ) { setPosAndScale( _ss2.transform, ss.transform ); }

    private void setPosAndScale( Transform to, Transform from )
    {
        to.position = from.position;
        to.localScale = from.localScale;
    }
}
