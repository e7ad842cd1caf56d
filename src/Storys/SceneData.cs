/*
 * Holds one scenario row as public fields filled by setData, with fixed-size arrays of SpriteData
 * image slots for each layer. Each SpriteData turns a slot key into file and animation names
 * through the string manager's Imgs, Bgs, Btns or Efs table. ImgNameData splits and rebuilds a
 * talking character's image name, and Copy gives a row whose slot arrays can be refilled
 * separately.
 */
using System.Collections.Generic;

/// <summary>
/// One row of a scenario (res_data.scenarios[i]).
/// </summary>
public class SceneData
{
    public static csStoryDataManager dataManager;

    public int idx;
    public string small_id;
    public string page;
    public string action_id;
    public string link;
    public string content;
    public string mouth_frame;
    public string animation;
    public string sound;
    public string bgm;
    public bool vib;
    public int u_char_no;
    public int u_char_no2;
    public int u_img_no;
    public byte frame;
    public string framePosition;
    public Dictionary<string, string> framePositionSubValues;
    public byte controller;
    public string cam;
    public byte fontsize;
    public string priority;
    public string alpha;
    public string translate;
    public string dof;
    public string shader;
    public LightData light;

    /// <summary>
    /// Slot counts are fixed here: 2 bg, 7 img, 4 ef_cg, 2 ef_bg, 1 heroine, 3 ef_f and 1 btn, and
    /// each element is null until set.
    /// </summary>
    public SpriteData[] bg = new SpriteData[2];
    public SpriteData[] img = new SpriteData[7];
    public SpriteData[] ef_cg = new SpriteData[4];
    public SpriteData[] ef_bg = new SpriteData[2];
    public SpriteData[] heroine = new SpriteData[1];
    public SpriteData[] ef_f = new SpriteData[3];
    public SpriteData[] btn = new SpriteData[1];

    /// <summary>
    /// Copies the scalar columns only, and leaves the sprite slots and light as they were.
    /// framePosition must not be null, since Split is called on it, and text without "(" is kept
    /// whole as the key.
    /// </summary>
    public void setData(int idx, string small_id, string page, string action_id, string link, string content, string mouth_frame, string animation, string sound, string bgm, bool vib, int u_char_no, int u_char_no2, int u_img_no, byte frame, string framePosition, byte controller, string cam, byte fontsize, string priority, string alpha, string translate, string dof, string shader)
    {
        this.idx = idx;
        this.small_id = small_id;
        this.page = page;
        this.action_id = action_id;
        this.link = link;
        this.content = content;
        this.mouth_frame = mouth_frame;
        this.animation = animation;
        this.sound = sound;
        this.bgm = bgm;
        this.vib = vib;
        this.u_char_no = u_char_no;
        this.u_char_no2 = u_char_no2;
        this.u_img_no = u_img_no;
        this.frame = frame;
        // "pos(x=..,y=..)" : key before "(", the values after it
        this.framePosition = framePosition.Split('(')[0];
        this.framePositionSubValues = csAssistFunc.GetSubValues(framePosition);
        this.controller = controller;
        this.cam = cam;
        this.fontsize = fontsize;
        this.priority = priority;
        this.alpha = alpha;
        this.translate = translate;
        this.dof = dof;
        this.shader = shader;
    }

    /// <summary>
    /// A copy of the row whose image slots can be set without changing the row's.
    /// </summary>
    public static SceneData Copy(SceneData data)
    {
        // Cloning each array lets a slot of the copy be replaced without touching the original.
        // The SpriteData objects, framePositionSubValues and light stay shared, so changing a
        // field of copy.img[0] changes data.img[0] too.
        SceneData copy = (SceneData)data.MemberwiseClone();
        copy.bg = (SpriteData[])data.bg.Clone();
        copy.img = (SpriteData[])data.img.Clone();
        copy.ef_cg = (SpriteData[])data.ef_cg.Clone();
        copy.ef_bg = (SpriteData[])data.ef_bg.Clone();
        copy.heroine = (SpriteData[])data.heroine.Clone();
        copy.ef_f = (SpriteData[])data.ef_f.Clone();
        copy.btn = (SpriteData[])data.btn.Clone();
        return copy;
    }

    /// <summary>
    /// One image slot of a row (bg, img, ef_*, heroine, btn); names resolved from t_imgs / t_bgs / t_efs / t_btns.
    /// </summary>
    public class SpriteData
    {
        public enum SpriteType
        {
            IMG,
            BG,
            EFFECT_BG,
            EFFECT_CG,
            EFFECT_F,
            BTN,
        }

        public string Org;
        public string position;
        public string orgPosition;
        public string imgKey;
        public string filename;
        public string imgPoseName;
        public string rearImgFilename;
        public string frontImgFilename;
        public string Fullname;
        public string FullnameMouse;
        public string shader;
        public int cnt;

        public static SpriteData Copy(SpriteData data)
        {
            // Every field is a string or an int, so this shallow clone is already independent of
            // its source.
            return (SpriteData)data.MemberwiseClone();
        }

        public bool IsNullOrEmpty()
        {
            // Init stores "" rather than null, so after Init this is true only for an empty key.
            return string.IsNullOrEmpty(Org);
        }

        public bool isNone()
        {
            // This is an exact, case-sensitive match on the whole key, so "none" or "NONE:left"
            // does not count.
            return Org == "NONE";
        }

        public void Init(string key, string pos)
        {
            // Treats the key as an image, so it looks in the Imgs table and takes the eye column
            // for Fullname.
            Init(key, SpriteType.IMG, pos);
        }

        /// <summary>
        /// key: "name", "name:..:pos", "I:name:..:pos" or 5/6 parts (not "I:") with the position second to last
        /// </summary>
        public void Init(string key, SpriteType t, string pos)
        {
            Org = key ?? string.Empty;
            orgPosition = pos ?? string.Empty;
            string[] parts = Org.Split(':');
            int n = parts.Length;
            // A leading "I" part is only a marker: "I:chara01:x:left" gives imgKey "chara01",
            // while a bare "I" stays the key itself.
            imgKey = (parts[0] == "I" && n > 1) ? parts[1] : parts[0];
            position = orgPosition;
            // A non-empty pos argument wins. Otherwise "I:chara01:x:left" (4 parts) takes the last
            // part, "left", "a:b:c:d:e" (5 parts, no I) takes the second to last, "d", and a
            // one-part key leaves the position empty.
            if (position.Length == 0 && n > 1)
            {
                position = parts[(n == 5 || n == 6) && parts[0] != "I" ? n - 2 : n - 1];
            }

            csStringManager strMgr = C.GM().StrMgr;
            Dictionary<string, Dictionary<string, string>> table = strMgr.Efs.Dic;
            // Efs is the fallback, so EFFECT_BG, EFFECT_CG and EFFECT_F all read one table, while
            // IMG, BG and BTN each have their own.
            if (t == SpriteType.IMG) table = strMgr.Imgs.Dic;
            if (t == SpriteType.BG) table = strMgr.Bgs.Dic;
            if (t == SpriteType.BTN) table = strMgr.Btns.Dic;
            Dictionary<string, string> row = null;
            // A missing table or key leaves row null, and val then gives "" for every column.
            if (table != null) table.TryGetValue(imgKey, out row);

            filename = val(row, "img");
            imgPoseName = filename;
            rearImgFilename = val(row, "rear_img");
            frontImgFilename = val(row, "front_img");
            string ani = val(row, "ani_file");
            // For example, ani_file "hero" with eye "blink" gives "hero/blink", and an empty eye
            // or animation column gives "" even when ani_file is set.
            Fullname = aniName(ani, val(row, t == SpriteType.IMG ? "eye" : "animation"));
            FullnameMouse = aniName(ani, val(row, "mouth"));
            shader = val(row, "shader");
            cnt = csAssistFunc.ToInt(val(row, "cnt"));
        }

        private static string val(Dictionary<string, string> row, string column)
        {
            string v = null;
            if (row != null) row.TryGetValue(column, out v);
            return v ?? string.Empty;
        }

        private static string aniName(string file, string anim)
        {
            return anim.Length == 0 ? string.Empty : file + "/" + anim;
        }
    }

    /// <summary>
    /// Image name "name_face_faceIdx" of a talking character.
    /// </summary>
    public class ImgNameData
    {
        private string _name = string.Empty;
        public string face = string.Empty;
        public string faceIdx = string.Empty;

        /// <summary>
        /// Reads "name_face_faceIdx", or only "face_faceIdx" (keeps the name).
        /// </summary>
        public void SetImgNameData(string imgName)
        {
            string[] parts = imgName.Split('_');
            int n = parts.Length;
            // For example, "aki_smile_2" gives faceIdx "2", face "smile" and name "aki". "smile_2"
            // keeps the earlier name, and "a_b_smile_2" joins the leading parts back into "a_b".
            faceIdx = parts[n - 1];
            if (n > 1) face = parts[n - 2];
            if (n > 2) _name = string.Join("_", parts, 0, n - 2);
        }

        public string GetImgName()
        {
            // With no name the result is just "smile_2", with no leading underscore.
            return (_name.Length == 0 ? string.Empty : _name + "_") + face + "_" + faceIdx;
        }

        public static string[] SplitFaceId(string faceId)
        {
            return faceId.Split('_');
        }
    }

    public class LightData
    {
    }
}
