/// <summary>
/// Money advice screen for good and normal ends; all of its behavior comes from
/// csStoryResultMoneyAdviceBase.
/// </summary>
public class csStoryResultMoneyGoodNormalAdvice : csStoryResultMoneyAdviceBase {
}
