/*
 * Shows one side scene's title and thumbnail. init must store the data before Start, which sets
 * the label and loads the texture only for non-empty values and otherwise leaves the defaults in
 * place.
 */
using UnityEngine;

public class csStoryResultPageSubListItem : csStoryResultBase {
	[SerializeField]
	private UITexture _texThumb;
	[SerializeField]
	private UILabel _labelTest;
	
	private KaitouSideSceneData _data;
	
	protected override void Start() {
		base.Start();
		if (!string.IsNullOrEmpty(this._data.Title)) {
			_labelTest.text = this._data.Title;
		}
		if (!string.IsNullOrEmpty(this._data.Thumbnail)) {
			Texture tex = ResourcesLoadFromLocal.loadTextureFromZmgFile(this._data.Thumbnail);
			_texThumb.mainTexture = tex;
		}
	}

	public void init(KaitouSideSceneData data) {
		this._data = data;
	}
}
