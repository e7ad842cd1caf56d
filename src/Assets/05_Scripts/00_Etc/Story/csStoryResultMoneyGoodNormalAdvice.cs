public class csStoryResultMoneyGoodNormalAdvice : csStoryResultMoneyAdviceBase {
}
