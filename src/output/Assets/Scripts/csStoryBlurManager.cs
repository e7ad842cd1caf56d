using System;
using UnityEngine;

// ストーリーの被写界深度(ぼかし). csStoryDraw.BlurMgr.
public class csStoryBlurManager : MonoBehaviour {
	public bool IsAnimationNow { get { throw new NotImplementedException("true while a blur change runs (story scene job)"); } }

	public void setDOF(string dof) {
		throw new NotImplementedException("blurs the story layers as the StrMgr.BlurWorks entry named by the row's dof column says (story scene job)");
	}

	public void setDOFFontOn() {
		throw new NotImplementedException("keeps the message layer sharp after setDOF (story scene job)");
	}
}
