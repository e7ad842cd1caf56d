public class csStoryResultMoneyDobonAdvice : csStoryResultMoneyAdviceBase {
}
