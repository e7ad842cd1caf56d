/*
 * Drives one story character's on-screen image: a rear texture, a front texture drawn over it, and
 * eye and mouth sprite animations. Callers load images with showAnimationRearTex,
 * showAnimationFrontTex and showAnimationE/M, then drive playback with playAnimationE/M or set the
 * mouth frame directly. Showing and hiding run as iTween tweens named kANIMATION_NAME that call
 * updateAlpha on each step, and the _isHide flag shared with the base class decides whether the
 * completion callback completeHideUpdate tears everything down. The mouth sprite's finish event is
 * hooked in Awake and unhooked in OnDestroy so that a finished mouth animation comes to rest on
 * DefaultMouthFrame.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// ストーリーデータ. イメージを表示するオブジェクトクラス
/// </summary>
public class csTalkChar : csStoryViewObjBase {
    #region constant
    // アニメーションの名前.
    private const string kANIMATION_NAME = "csTalkChar";
    #endregion

    #region field
    // キャラの目
    [SerializeField]
    private SsSprite _sSpriteE;

    // キャラの口.
    [SerializeField]
    private SsSprite _sSpriteM;

    // キャラの前景テクスチャ
    [SerializeField]
    private UITexture _texFront;

    // キャラの背景テクスチャ.
    [SerializeField]
    private UITexture _texRear;

    // 口をデフォルトでどこで停止させるか
    private float _defaultMouthFrame = 0f;
    // キャラ画像データ.
    SceneData.ImgNameData _imgNameData;

    // キャラ番号.
    [SerializeField]
    byte _charNo;

    /// <summary>
    /// Face id that is only stored here through DoubtFailFaceId; no method in this class reads it.
    /// </summary>
    string _doubtFailFaceId = string.Empty;
    #endregion

    #region property

    public SsSprite AniSpriteE {
        get { return _sSpriteE; }
    }
    public SsSprite AniSpriteM {
        get { return _sSpriteM; }
    }
    public UITexture TexFront {
        get { return _texFront; }
    }
    public UITexture TexRear {
        get { return _texRear; }
    }

    /// <summary>
    /// Frame the mouth returns to when its animation finishes; evFinishMouthAnimation applies it
    /// only if it does not pass the animation's end frame.
    /// </summary>
    public float DefaultMouthFrame {
        get {return _defaultMouthFrame;}
        set {_defaultMouthFrame = value;}
    }
    public SceneData.ImgNameData ImgNameData {
        get {return _imgNameData;}
        set {_imgNameData = value;}
    }

    public string DoubtFailFaceId {
        get {return _doubtFailFaceId;}
        set {_doubtFailFaceId = value;}
    }
    #endregion

    #region method

    /// <summary>
    /// キャラ番号を取得する.
    /// </summary>
    public byte CharNo {
        get { return _charNo; }
    }

    /// <summary>
    /// キャラ番号は等しいか
    /// </summary>
    /// <param name="uCharNo">比較するキャラ番号.</param>
    public bool isEqualCharNo(string uCharNo) {
        // A null or empty string never matches, even when the character number is 0.
        if (string.IsNullOrEmpty(uCharNo)) {
            return false;
        }
        // Compares the stored byte with the result of csAssistFunc.ToByte, so a string such as "3"
        // matches a character number of 3.
        return _charNo == csAssistFunc.ToByte(uCharNo);
    }

    /// <summary>
    /// キャラの番号を設定する.
    /// </summary>
    public void setCharNo(byte imgNum, byte charNo) {
        _charNo = charNo;
    }

    /// <summary>
    /// 目アニメーションのテクスチャを取得.
    /// </summary>
    public Texture AniTextureE() {
        // Returns null when the eye sprite has no materials; otherwise only the first material's
        // texture is returned.
        if(0 < _sSpriteE._materials.Length) {
            return _sSpriteE._materials[0].mainTexture;
        }
        return null;
    }

    /// <summary>
    /// 口アニメーションのテクスチャを取得.
    /// </summary>
    public Texture AniTextureM() {
        if(0 < _sSpriteM._materials.Length) {
            return _sSpriteM._materials[0].mainTexture;
        }
        return null;
    }

    /// <summary>
    /// 前景のテクスチャを取得.
    /// </summary>
    public Texture FrontTexture() {
        return _texFront.mainTexture;
    }

    /// <summary>
    /// 背景のテクスチャを取得.
    /// </summary>
    public Texture RearTexture() {
        return _texRear.mainTexture;
    }

    /// <summary>
    /// 背景テクスチャの深度を取得する.
    /// </summary>
    public int getDepth() {
        return _texRear.depth;
    }

    /// <summary>
    /// Stacks the layers from a single base: the rear texture gets depth, both sprite renderers get
    /// depth + 1, and the front texture gets depth + 2. For example, 10 gives rear 10, eyes and
    /// mouth 11, and front 12. A sprite without a UIUnityRenderer is logged and keeps its old
    /// depth.
    /// </summary>
    public override void setDepth(int depth) {
        _texRear.depth = depth;

        var renderMouth = _sSpriteM.GetComponent<UIUnityRenderer>();
        if (renderMouth != null) {
            renderMouth.depth = depth + 1;
        }
        else {
            Debug.Log("NO UIUNITYRENDERRER");
        }

        var renderEyes = _sSpriteE.GetComponent<UIUnityRenderer>();
        if(renderEyes != null) {
            renderEyes.depth = depth + 1;
        }
        else {
            Debug.Log("NO UIUNITYRENDERRER");
        }

        _texFront.depth = depth + 2;
    }

    /// <summary>
    /// テクスチャの横幅のドットの長さを取得する.
    /// </summary>
    public float getWidth() {
        return _texRear.width;
    }

    /// <summary>
    /// Starts hidden and fully transparent, so nothing is drawn until playFadeAnimation or a show
    /// method makes it visible.
    /// </summary>
    void Awake() {
        _isHide = true;
        updateAlpha(0f);

        // The handler is added here and removed in OnDestroy, so the mouth sprite never keeps a
        // reference to a destroyed character.
        _sSpriteM.AnimationFinished += evFinishMouthAnimation;
    }
    void OnDestroy() {
        _sSpriteM.AnimationFinished -= evFinishMouthAnimation;
    }

    /// <summary>
    /// ブラーをかけたテクスチャとスプライトの位置と大きさを更新する
    /// </summary>
    public void updateBlurTrans() {
        // Copies the position and scale of all four layers into the base class's blur object, so
        // the blurred copies line up with the visible ones.
        _blur.setTexPosAndScale(_texRear);
        _blur.setTex2PosAndScale(_texFront);
        _blur.setSsPosAndScale(_sSpriteE );
        _blur.setSs2PosAndScale(_sSpriteM );
    }

    /// <summary>
    ///ストーリーの文字数が基準数以下か
    /// </summary>
    public static bool checkMinStrCnt(int cnt) {
        // Strictly less than 10: a count of 9 returns true and 10 returns false. playAnimationM
        // uses this to pick the short, single-play mouth movement.
        return cnt < 10;
    }

    /// <summary>
    ///キャラ情報やデータを破棄する。
    /// </summary>
    public void resetObjs() {
        // Hides at once without a fade, then clears the previous-data values held by the base
        // class.
        hideObjs(false);
        _prevOrgData = string.Empty;
        _prevSpriteData = null;
    }

    /// <summary>
    ///キャラを隠す.
    /// </summary>
    public void hideObjs() {
        // Fades out only when the base class's alpha animation setting is on; otherwise the
        // character is removed at once.
        hideObjs(_isAlphaAnimation);
    }

    public void hideObjs(bool isFadeAnimation) {
        _isHide = true;
        // Stops any show or hide tween that is still running, so two tweens never fight over the
        // alpha value.
        iTween.StopByName(base.gameObject, kANIMATION_NAME);
        if (isFadeAnimation) {
            // Tweens alpha from 1 to 0 over _timeAlphaAnimation, calling updateAlpha on each step
            // and completeHideUpdate at the end.
            iTweenManager.PlayWithHashTable(kANIMATION_NAME
                , 1f
                , 0f
                , _timeAlphaAnimation
                , "updateAlpha"
                , "linear"
                , base.gameObject
                , "completeHideUpdate"
                , base.gameObject);
        }
        else {
            completeHideUpdate();
        }
    }

    /// <summary>
    /// Clears the texture as well as disabling it, so a later show cannot briefly display the old
    /// image.
    /// </summary>
    public void hideAnimationRearTex() {
        TexRear.mainTexture = null;
        TexRear.enabled = false;
        TexRear.gameObject.SetActive(false);
    }

    public void hideAnimationFrontTex() {
        TexFront.mainTexture = null;
        TexFront.enabled = false;
        TexFront.gameObject.SetActive(false);
    }

    public void hideAnimationEye() {
        // Uses the string form so that it cancels the eye start scheduled by playAnimationE before
        // that start can replay the eyes.
        StopCoroutine("playAnimationEye");
        AniSpriteE.enabled = false;
        AniSpriteE.gameObject.SetActive(false);
    }

    public void hideAnimationMouth() {
        AniSpriteM.enabled = false;
        AniSpriteM.gameObject.SetActive(false);
    }

    public void showTexture() {
        // アニメのリソースとサプライトを一旦非アクティブにしてから、テクスチャのリソースを有効化.
        StopCoroutine("playAnimationEye");
        AniSpriteE.enabled = false;
        AniSpriteE.gameObject.SetActive(false);

        AniSpriteM.enabled = false;
        AniSpriteM.gameObject.SetActive(false);

        // Turning the rear texture off and then on again makes Unity run its disable and enable
        // handling on that object.
        TexRear.enabled = false;
        TexRear.gameObject.SetActive(false);

        TexRear.enabled = true;
        TexRear.gameObject.SetActive(true);
    }

    /// <summary>
    /// キャラを表示する.
    /// </summary>
    public void playFadeAnimation(bool isAnimation) {
        // Clearing _isHide first makes a hide fade that is still finishing do nothing when its
        // completeHideUpdate runs.
        _isHide = false;
        iTween.StopByName(base.gameObject, kANIMATION_NAME);
        if(isAnimation) {
            // Fades alpha from 0 to 1. The completion callback is completeHideUpdate, which does
            // nothing here because _isHide is now false, unless a hide has started in the
            // meantime.
            iTweenManager.PlayWithHashTable(kANIMATION_NAME
                , 0f
                , 1f
                , _timeAlphaAnimation
                , "updateAlpha"
                , "linear"
                , base.gameObject
                , "completeHideUpdate"
                , base.gameObject);
        }
        else {
            // Without a fade, the character becomes fully opaque at once.
            updateAlpha(1f);
        }
    }

    public void setTextureShader(string shaderName) {
        // The shader is looked up once and then compared by name against each layer's current
        // shader, so layers that already use it are not reset.
        Shader s = C.GM().StrMgr.Shaders.getShader(shaderName);
        // A texture layer changes only when it has a material, the name is not empty, and a
        // texture is loaded; the shader's values are then reapplied to that material.
        if (TexRear.material != null
            && !string.IsNullOrEmpty(shaderName)
            && TexRear.material.mainTexture != null
            && !TexRear.material.shader.name.Equals(s.name)) {
            TexRear.material.shader = s;
            C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, TexRear.material);
        }
        if (TexFront.material != null
            && !string.IsNullOrEmpty(shaderName)
            && TexFront.material.mainTexture != null
            && !TexFront.material.shader.name.Equals(s.name)) {
            TexFront.material.shader = s;
            C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, TexFront.material);
        }

		// For each sprite that has an animation, the name and shader are handed to its renderer;
		// an empty name sets customShader to null, and resetDrawCall makes the renderer apply the
		// change.
		SsSprite ss = AniSpriteE;
		UIUnityRenderer r = ss.GetComponent<UIUnityRenderer>();
		if (ss.Animation != null) {
            r.customShaderName = shaderName;
            r.customShader = string.IsNullOrEmpty(shaderName) ? null : s;
            if (r != null) {
                r.resetDrawCall();
            }
		}
		ss = AniSpriteM;
		r = ss.GetComponent<UIUnityRenderer>();
		if (ss.Animation != null) {
            r.customShaderName = shaderName;
            r.customShader = string.IsNullOrEmpty(shaderName) ? null : s;
            if (r != null) {
                r.resetDrawCall();
            }
		}
	}

    public void showAniObjs() {
    }
    public void showAniMsgObjs() {
    }

    /// <summary>
    /// 背景テクスチャを表示する.
    /// </summary>
    /// <param name="tex">描画するキャラテクスチャ.</param>
    public void showAnimationRearTex(Texture tex, string shaderName) {
        // A null texture hides the rear layer and clears it instead of drawing it.
        if (tex != null) {
            if (TexRear.material != null) {
                // A named shader is looked up and its values are applied to the material; with no
                // name, the shader falls back to "Default".
                if (!string.IsNullOrEmpty(shaderName)) {
                    Shader s = C.GM().StrMgr.Shaders.getShader(shaderName);
                    if (!TexRear.material.shader.name.Equals(s)) {
                        TexRear.material.shader = s;
                        C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, TexRear.material);
                    }
                }
                else if (!TexRear.material.shader.name.Equals("Default")) {
                    TexRear.material.shader = Shader.Find("Default");
                }
                TexRear.material.mainTexture = tex;
            }
            else {
                TexRear.mainTexture = tex;
            }
            // The widget takes the texture's own pixel size.
            TexRear.width = tex.width;
            TexRear.height = tex.height;
            TexRear.enabled = true;
            TexRear.gameObject.SetActive(true);

            // When fades are enabled the layer starts at alpha 0 and the fade tween raises it;
            // otherwise it appears opaque at once.
            if (!IsAlphaAnimation) {
                TexRear.alpha = 1f;
            } else {
                TexRear.alpha = 0;
            }
        }
        else {
            hideAnimationRearTex();
        }
    }

    /// <summary>
    /// 前景テクスチャを表示する.
    /// </summary>
    /// <param name="tex">描画するテクスチャ</param>
    public void showAnimationFrontTex(Texture tex, string shaderName) {
        if (tex != null) {
            // Places the front texture at the rear texture's top-left, measured from its centre.
            // For example, a rear of 400 by 600 puts the front at (-200, 300). This means the rear
            // must be set up before the front.
            csAssistFunc.LocalTransformSetXAndY(TexFront.transform
                , -(TexRear.width / 2), TexRear.height / 2);

            if (TexFront.material != null) {
                if (!string.IsNullOrEmpty(shaderName)) {
                    Shader s = C.GM().StrMgr.Shaders.getShader(shaderName);
                    if (!TexFront.material.shader.name.Equals(s)) {
                        TexFront.material.shader = s;
                        C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, TexFront.material);
                    }
                }
                else if (!TexFront.material.shader.name.Equals("Default")) {
                    TexFront.material.shader = Shader.Find("Default");
                }
                TexFront.material.mainTexture = tex;
            }
            else {
                TexFront.mainTexture = tex;
            }
            TexFront.width = tex.width;
            TexFront.height = tex.height;
            TexFront.enabled = true;
            TexFront.gameObject.SetActive(true);
            if (!IsAlphaAnimation) {
                TexFront.alpha = 1f;
            } else {
                TexFront.alpha = 0;
            }
        }
        else {
            hideAnimationFrontTex();
        }
    }


    /// <summary>
    /// アニメーションを表示する.
    /// </summary>
    /// <param name="ssSprite">アニメーションを描画するスプライト</param>
    /// <param name="anime">描画するアニメーション.</param>
    /// <param name="isResetTransform">trueならローカル座標を原点にする.</param>
    public void showAnimation(SsSprite ssSprite
    , SsAnimation anime
    , int cnt
    , bool isResetTransform
    , bool isPlay
    , string shader) {

        if (anime != null) {

            Shader s = C.GM().StrMgr.Shaders.getShader(shader);
            // The special name "IGNORE" turns off all shader handling: the materials are left as
            // they are and the renderer does not override its shader.
            bool isShader = true && (!shader.Equals("IGNORE"));

            // シェーダーを設定.
            if (isShader) {
                foreach(SsImageFile imageFile in anime.ImageList) {
                    foreach(Material m in imageFile.materials) {
                        // Every material of every image gets the found shader and its values. When
                        // the lookup returns null, materials that use the blur shader instead have
                        // _BlurSize set to 0, so they draw unblurred.
                        if (m != null && s != null) {
                            m.shader = s;
                            C.GM().StrMgr.ShaderValues.setMaterialValues(shader, m);
                        } else if(m != null && m.shader.name.Equals("Custom/SixDoubtsBlur")
                            && m.HasProperty("_BlurSize")) {
                            m.SetFloat("_BlurSize", 0);
                        }
                    }
                }
            }

            UIUnityRenderer r = ssSprite.GetComponent<UIUnityRenderer>();
            r.isOverrideShader = isShader;
            r.customShaderName = shader;
            r.customShader = s;
            
            // 一つ前のスプライトが残って見えてしまう問題に対応.
            if (_isAlphaAnimation) {
                if (_isHide) {
                    StartCoroutine(delay(ssSprite));
                    MeshRenderer mesh = ssSprite.GetComponent<MeshRenderer>();
                    mesh.enabled = false;
                }
            }
            else {
                // アニメーションしない時は1を入れることで画像を表示.
                if (_isHide) {
                    // Without fades, a hidden character's sprite is made fully opaque before it
                    // plays, so it shows immediately.
                    r.alpha = 1f;
                    setAniAlpha(ssSprite.GetParts(), 1f);
                }
            }

            ssSprite.enabled = true;
            ssSprite.gameObject.SetActive(true);
            ssSprite.Animation = anime;

            ssSprite.PlayAtStart = false;
            // A negative play count becomes 1; zero and positive counts are passed on unchanged.
            if (cnt < 0) {
                cnt = 1;
            }
            ssSprite.PlayCount = cnt;
            if(isPlay) {
                ssSprite.Play();
            }
            else {
                ssSprite.Pause();
            }
            // 下はコルーチン化されるので、
            // Pauseしたあとに書かなければ、どっかのタイミングで逆再生する.
            // Pause後に書くとPauseはおかれても再生される.

            if (_isAlphaAnimation) {
                if (_isHide) {
                    // Set only after Play or Pause; this alpha of 0 is what the fade-in then
                    // raises through updateAlpha.
                    r.alpha = 0;
                    setAniAlpha(ssSprite.GetParts(), 0f);
                }
            }
            if (r != null) {
                r.resetDrawCall();
            }

            // When asked, puts the sprite back at the local origin.
            if (isResetTransform) {
                csAssistFunc.LocalTransformSetXAndY(ssSprite.transform, 0f, 0f);
            }
        }
        else {
        }
    }

    /// <summary>
    /// Waits one frame and then turns the mesh renderer back on, which pairs with the renderer
    /// being disabled in showAnimation.
    /// </summary>
    IEnumerator delay(SsSprite ssSprite) {
        yield return null;
        MeshRenderer meshRen = ssSprite.GetComponent<MeshRenderer>();
        meshRen.enabled = true;
    }

    /// <summary>
    /// 目のアニメーションを表示する.
    /// </summary>
    /// <param name="animeE">描画する目のアニメーション.</param>
    public void showAnimationE(SsAnimation animeE, int cnt, bool isResetTransform, string shader, bool isPlay) {
        // Cancels any delayed eye start first, so an older playAnimationE cannot rewind and
        // restart the new animation.
        StopCoroutine("playAnimationEye");
        showAnimation(this.AniSpriteE, animeE, cnt, isResetTransform, isPlay, shader);

    }

    /// <summary>
    /// Same as the full overload, but the animation always plays right away.
    /// </summary>
    public void showAnimationE(SsAnimation animeE, int cnt, bool isResetTransform, string shader) {
        showAnimationE(animeE, cnt, isResetTransform, shader, true);
    }

    /// <summary>
    /// 口のアニメーションを表示する.
    /// </summary>
    /// <param name="animeM">描画する口のアニメーション.</param>
    public void showAnimationM(SsAnimation animeM, bool isResetTransform, string shader, bool isPlay) {
        // The mouth always passes a play count of 0.
        showAnimation(this.AniSpriteM, animeM, 0, isResetTransform, isPlay, shader);
    }

    public void resetFinishAnimationEDelegate() {
        // Setting the event to null removes every subscriber, including any added through
        // setFinishAnimationEDelegate.
        AniSpriteE.AnimationFinished = null;
    }

    public void setFinishAnimationEDelegate(SsSprite.AnimationCallback callback) {
        AniSpriteE.AnimationFinished += callback;
    }

    public void unsetFinishAnimationEDelegate(SsSprite.AnimationCallback callback) {
        AniSpriteE.AnimationFinished -= callback;
    }

    /// <summary>
    /// アニメーションのローカルの場所を設定.
    /// </summary>
    public void setTransformAnimations(Vector2 vec) {
        // The eyes and the mouth share one offset, so both always move together.
        csAssistFunc.LocalTransformSetXAndY(this.AniSpriteE.transform, vec.x, vec.y);
        csAssistFunc.LocalTransformSetXAndY(this.AniSpriteM.transform, vec.x, vec.y);
    }

    /// <summary>
    /// 目のアニメーションを再生する.
    /// </summary>
    /// <param name="delay">開始までの時間.</param>
    public void playAnimationE(float speed, float delay) {
        // Pauses at once and starts playing only after delay seconds, through the named coroutine,
        // which StopCoroutine can cancel.
        AniSpriteE.Pause();
        AniSpriteE.Speed = speed;
        StartCoroutine("playAnimationEye", delay);

    }

    /// <summary>
    /// 口のアニメーションを再生する.
    /// </summary>
    public void setAnimationFrameM(float frame) {
        // Ignored when no mouth animation is loaded.
        if (AniSpriteM.Animation != null) {
            AniSpriteM.AnimFrame = frame;
        }
    }
    /// <summary>
    /// Always restarts the mouth from frame 0. Fewer than 10 characters plays frames up to 15 once;
    /// otherwise the play count is 0 and the end frame is the animation's own. For example, strCnt
    /// 5 plays once and ends at frame 15.
    /// </summary>
    public void playAnimationM(float speed, int strCnt) {
        AniSpriteM.Pause();
        AniSpriteM.AnimFrame = 0f;
        AniSpriteM.Speed = speed;
        if(checkMinStrCnt(strCnt)) {
            AniSpriteM.PlayCount = 1;
            AniSpriteM.EndFrame = 15f;
        }
        else {
            AniSpriteM.PlayCount = 0;
            if (AniSpriteM.Animation != null) {
                AniSpriteM.EndFrame = AniSpriteM.Animation.EndFrame;
            }
        }
        AniSpriteM.Play();
    }

    #region private method
    /// <summary>
    /// 目アニメーション再生を遅らせる.
    /// </summary>
    /// <param name="delay">開始までの時間.</param>
    IEnumerator playAnimationEye(float delay) {
        // 指定時間待つ.
        yield return new WaitForSeconds(delay);

        // Rewinds to frame 0, so each delayed start plays the eyes from the beginning.
        AniSpriteE.AnimFrame = 0f;
        AniSpriteE.Play();
    }

    /// <summary>
    /// 口のアニメーションが終了したら止める
    /// </summary>
    void evFinishMouthAnimation(SsSprite sprite) {
        //スプライトの長さ　＞　数字のときのみ実行
        if (this._defaultMouthFrame <= sprite.Animation.EndFrame) {
            sprite.AnimFrame = this._defaultMouthFrame;
        }
    }

    /// <summary>
    /// フェードアニメーションをさせている最中でも高さのアニメーションは適応させるための
    /// メソッド.
    /// </summary>
    public override void updateForcingAlpha(float val) {
        // Does nothing while hidden. Unlike updateAlpha, it sets both textures and all sprite
        // parts whatever the alpha animation setting is.
        if (_isHide) {
            return;
        }

        TexRear.alpha = val;
        TexFront.alpha = val;
        UIUnityRenderer r1 = AniSpriteE.GetComponent<UIUnityRenderer>();
        if (r1 != null) {
            r1.alpha = val;
        }
        UIUnityRenderer r2 = AniSpriteM.GetComponent<UIUnityRenderer>();
        if (r2 != null) {
            r2.alpha = val;
        }
        if (AniSpriteE.GetParts() != null) {
            foreach (SsPart part in AniSpriteE.GetParts()) {
                part.ForceAlpha(val);
            }
        }
        if (AniSpriteM.GetParts() != null) {
            foreach (SsPart part in AniSpriteM.GetParts()) {
                part.ForceAlpha(val);
            }
        }
    }

    /// <summary>
    /// 透明度を更新する.
    /// </summary>
    protected override void updateAlpha(float val) {
        // The base class updates its own state first. The textures and sprite parts follow the
        // value only when fades are enabled, but the sprite renderers always follow it.
        base.updateAlpha(val);
        if (_isAlphaAnimation) {
            TexRear.alpha = val;
            TexFront.alpha = val;
        }
        UIUnityRenderer r1 = AniSpriteE.GetComponent<UIUnityRenderer>();
        if (r1 != null) {
            r1.alpha = val;
        }
        UIUnityRenderer r2 = AniSpriteM.GetComponent<UIUnityRenderer>();
        if (r2 != null) {
            r2.alpha = val;
        }
        if (_isAlphaAnimation) {
            setAniAlpha(AniSpriteE.GetParts(), val);
            setAniAlpha(AniSpriteM.GetParts(), val);
        }
    }


    /// <summary>
    /// アニメーションのパーツ群の透明度を設定する。
    /// </summary>
    void setAniAlpha(SsPart[] parts, float val) {
        // A null parts array is skipped, since a sprite can have no parts loaded yet.
        if (parts != null)
        {
            foreach (SsPart part in parts)
            {
                part.ForceAlpha(val);
            }
        }
    }

    /// <summary>
    /// 非表示の時にアニメーションなどを消す.
    /// </summary>
    void completeHideUpdate() {
        // Runs only if the character is still meant to be hidden, so a show that starts during the
        // fade-out keeps its content.
        if (_isHide) {
            StopCoroutine("playAnimationEye");

            // 目のアニメなしとスプライトをなしに設定.
            AniSpriteE.enabled = false;
            AniSpriteE.gameObject.SetActive(false);
            // Removes every eye-finish subscriber before the eye animation is dropped.
            resetFinishAnimationEDelegate();
            AniSpriteE.Animation = null;

            // 口のアニメなしとスプライトをなしに設定.
            AniSpriteM.enabled = false;
            AniSpriteM.gameObject.SetActive(false);
            AniSpriteM.Animation = null;

            // 背景テクスチャをなしに設定.
            TexRear.enabled = false;
            TexRear.gameObject.SetActive(false);
            // The texture is cleared only through the material; a UITexture without a material
            // keeps its mainTexture.
            if (TexRear.material != null) {
                TexRear.material.mainTexture = null;
            }

            // 前景テクスチャをなしに設定.
            TexFront.enabled = false;
            TexFront.gameObject.SetActive(false);
            if (TexFront.material != null) {
                TexFront.material.mainTexture = null;
            }

            // Ends fully transparent, so the next show starts its fade from 0.
            updateAlpha(0f);
        }
    }
    #endregion
    #endregion
}
