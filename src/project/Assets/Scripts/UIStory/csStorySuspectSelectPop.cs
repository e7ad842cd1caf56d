/*
 * A MonoBehaviour with no behaviour of its own; it only nests csSuspectSelectInfo, a plain holder
 * of suspect id, character number and link strings.
 */
using UnityEngine;

public class csStorySuspectSelectPop : MonoBehaviour
{
	public class csSuspectSelectInfo
	{
		public string suspectId;

		public string charNo;

		public string link;
	}
}
