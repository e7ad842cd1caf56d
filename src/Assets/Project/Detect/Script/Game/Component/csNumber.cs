/*
 * Shows a number from 0 to 99 as one or two digit sprites. Each sprite is named strDefault plus a
 * two-digit index offset by nMinNumber. A single digit is centred, and two digits sit 22 units
 * either side of centre.
 */
using UnityEngine;

public class csNumber : MonoBehaviour
{
	[SerializeField] private UISprite spriteF;
	[SerializeField] private UISprite spriteS;
	[SerializeField] private string strDefault;
	[SerializeField] private int nMinNumber;
	
	private int _num = 10;
	public int Num
	{
		set{
		
			_num = value;
			
			// Values below 0 or at 100 and above are still stored in _num, but the sprites are
			// left unchanged.
			if( _num < 0){
				Debug.Log( "error _num < 0" );
				return;
			}else if( _num < 10 ){
				spriteF.gameObject.SetActive( false );
				spriteS.transform.localPosition = Vector3.zero;	
				string strCount = string.Empty;
				// Example: with nMinNumber 0, the value 7 gives index 7, which is padded to "07".
				int num = nMinNumber + _num;
				if( num < 10 ){
					strCount = "0" + num;	
				}else{
					strCount = num.ToString();	
				}
				spriteS.spriteName = strDefault + strCount;
				return;
			}else if( _num >= 10 && _num < 100 ){
				spriteF.transform.localPosition = new Vector3( -22f,0,0 );
				spriteS.transform.localPosition = new Vector3( 22f,0,0 );
				spriteF.gameObject.SetActive( true );
				string strCount = string.Empty;
				// Example: with nMinNumber 0, the value 42 gives the tens index "04" and the ones
				// index "02".
				int num = nMinNumber + (_num / 10);
				if( num < 10 ){
					strCount = "0" + num;
				}else{
					strCount = num.ToString();	
				}
				spriteF.spriteName = strDefault + strCount;
				
				num = nMinNumber + (_num % 10);
				if( num < 10 ){
					strCount = "0" + num;
				}else{
					strCount = num.ToString();	
				}
				spriteS.spriteName = strDefault + strCount;
			}else{
				Debug.Log( "error _num >= 100" );
				return;
			}
		}
	}
}
