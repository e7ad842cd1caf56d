/*
 * Holds one suspect entry and one speech entry for the detective result. Each entry is filled by
 * Init and emptied by Clear, so an instance can be reset and filled again. The suspect entry also
 * maps its character number to background and character sprite names. Lists of these entries are
 * kept in the result swap data's Detect group.
 */
using UnityEngine;

/// <summary>
/// 探偵ストーリーのリザルト情報です。
/// </summary>
public class csStoryResultLiarInfo
{
    int _charNo;
    public int CharNo { get { return _charNo; } }

    string _thumbChar;
    public string ThumbChar { get { return _thumbChar; } }

    string _thumbMessage;
    public string ThumbMessage { get { return _thumbMessage; } }

    public string BGSpriteName
    {
        get
        {
            // Numbers 2 and 5 get their own backgrounds. Numbers 1, 3, 4, 6 and any other number,
            // including 0 after Clear, fall back to "bg_doubt_al".
            switch ( _charNo )
            {
                case 1: return "bg_doubt_al";
                case 2: return "bg_doubt_batlar";
                case 3: return "bg_doubt_al";
                case 4: return "bg_doubt_al";
                case 5: return "bg_doubt_doctor";
                case 6: return "bg_doubt_al";
            }
            return "bg_doubt_al";
        }
    }

    public string CharSpriteName
    {
        get
        {
            // Same mapping as BGSpriteName: only 2 and 5 differ, and every other number gives
            // "chara_doubt_al".
            switch ( _charNo )
            {
                case 1: return "chara_doubt_al";
                case 2: return "chara_doubt_batlar";
                case 3: return "chara_doubt_al";
                case 4: return "chara_doubt_al";
                case 5: return "chara_doubt_doctor";
                case 6: return "chara_doubt_al";
            }
            return "chara_doubt_al";
        }
    }

    string _charSurvey;
    public string CharSurvey { get { return _charSurvey; } }

    string _judgement;
    public string Judgement { get { return _judgement; } }

    public csStoryResultLiarInfo()
    {
    }

    /// <summary>
    /// The text fields return to empty strings but the two thumb fields become null, so readers
    /// must check the two kinds differently after Clear.
    /// </summary>
    public void Clear()
    {
        _charNo = 0;
        _charSurvey = string.Empty;
        _judgement = string.Empty;

        _thumbChar = null;
        _thumbMessage = null;

    }

    public void Init( int charNo, string charSurvey, string judgement, string thumbChar, string thumbMessage )
    {
        _charNo = charNo;
        _charSurvey = charSurvey;
        _judgement = judgement;

        _thumbChar = thumbChar;
        _thumbMessage = thumbMessage;
    }
}

public class csStoryResultSpeechInfo
{
    string _speechId;
    public string SpeechId { get { return _speechId; } }

    int _charNo;
    public int CharNo { get { return _charNo; } }

    string _speech;
    public string Speech { get { return _speech; } }

    string _judgement;
    public string Judgement { get { return _judgement; } }

    public csStoryResultSpeechInfo()
    {
    }

    /// <summary>
    /// Resets every field; all strings become empty, not null.
    /// </summary>
    public void Clear()
    {
        _speechId = string.Empty;
        _charNo = 0;
        _speech = string.Empty;
        _judgement = string.Empty;
    }

    public void Init( string speechId, int charNo, string speech, string judgement )
    {
        _speechId = speechId;
        _charNo = charNo;
        _speech = speech;
        _judgement = judgement;

    }
}
