using UnityEngine;

// 横書きのメッセージラベル.
public class csUIHorizonLabel : UILabel
{
}
