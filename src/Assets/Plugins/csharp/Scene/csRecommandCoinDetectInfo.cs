/*
 * Carries the text, image names and ids for one recommendation panel, which the story result's
 * Detect group stores as RecommandInfo. Each of the three constructors fills a different subset of
 * fields and leaves the rest null, so a reader should use only the properties that the chosen
 * constructor sets. After construction only the two item counts can change, through
 * setItemCountStatus.
 */
using UnityEngine;

public class csRecommandCoinDetectInfo
{
    string _infoId;
    string _titlePlaying;
    string _titleNext;
    string _message;
    string _imgNameChar;
    string _specialCoinId;

    string _geSaleId;

    string _getCoinId;
    int    _getItemPrevCount;
    int    _getItemCurrentCount;
    string _titleCongratulation;

    string _imgNameBanner;

    string _link;
    
    /// <summary>
    /// Playing/next-title variant with a special coin id. The congratulation title, sale id, coin
    /// id and link stay null.
    /// </summary>
    public csRecommandCoinDetectInfo( string infoId, string titlePlaying, string titleNext, string message, string imgNameChar, string specialCoinId, string imgNameBanner )
    {
        _infoId        = infoId;
        _titlePlaying  = titlePlaying;
        _titleNext     = titleNext;
        _message       = message;
        _imgNameChar   = imgNameChar;
        _specialCoinId = specialCoinId;
        _imgNameBanner = imgNameBanner;
    }

    public csRecommandCoinDetectInfo( string infoId, string titleCongratulation, string message, string imgNameChar, string getSaleId, bool isItemCoin, string imgNameBanner )
    {
        _infoId               = infoId;
        _titleCongratulation  = titleCongratulation;
        _message              = message;
        _imgNameChar          = imgNameChar;
        // isItemCoin sends the single id to exactly one of two fields. With isItemCoin true, the
        // id becomes GetCoinId and GetSaleId is null. With false it is the other way round.
        _geSaleId             = isItemCoin ? null : getSaleId;
        _getCoinId            = isItemCoin ? getSaleId : null;
        _imgNameBanner        = imgNameBanner;

    }

    /// <summary>
    /// dummy is never read. It gives this overload eight parameters, so its signature differs from
    /// the seven-string constructor above.
    /// </summary>
    public csRecommandCoinDetectInfo( string infoId, string title, string titleCongratulation, string message, string imgNameChar, string imgNameBanner, string link, bool dummy )
    {
        _infoId = infoId;
        _titlePlaying = title;
        _titleCongratulation = titleCongratulation;
        _message = message;
        _imgNameChar = imgNameChar;
        _imgNameBanner = imgNameBanner;
        _link = link;
    }

    public string InfoId         { get { return _infoId; } }
    public string TitlePlaying   { get { return _titlePlaying; } }
    public string TitleNext      { get { return _titleNext; } }
    public string Message        { get { return _message; } }
    public string ImgNameChar    { get { return _imgNameChar; } }
    public string SpecialCoinId  { get { return _specialCoinId; } }
    public string GetSaleId      { get { return _geSaleId; } }
    public string GetCoinId   { get { return _getCoinId; } }
    public int GetItemPrevCount   { get { return _getItemPrevCount; } }
    public int GetItemCurrentCount   { get { return _getItemCurrentCount; } }
    public string TitleCongratulation  { get    { return _titleCongratulation; }}
    public string ImgNameBanner  { get    { return _imgNameBanner; }}
    public string Link  { get    { return _link; }}
    
    /// <summary>
    /// No constructor sets the counts, so both read 0 until this is called.
    /// </summary>
    public void setItemCountStatus( int prevCount, int curCount ) 
    {
        _getItemPrevCount    = prevCount;
        _getItemCurrentCount = curCount;
    }
}
