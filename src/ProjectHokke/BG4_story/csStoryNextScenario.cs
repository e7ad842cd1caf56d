using System;


public class csStoryNextScenario : csStoryUserStatusPartsBase
{
    public void commitView()
    {
        throw new NotImplementedException("refreshes the header's next-scenario part (story scene job)");
    }
}
