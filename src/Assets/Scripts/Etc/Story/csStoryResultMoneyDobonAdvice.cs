/// <summary>
/// Money advice screen for the Dobon end; all of its behavior comes from
/// csStoryResultMoneyAdviceBase.
/// </summary>
public class csStoryResultMoneyDobonAdvice : csStoryResultMoneyAdviceBase {
}
