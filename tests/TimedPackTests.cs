using UnityEngine;
using Xunit;

public class TimedPackTests : GameTest
{
    // Fills the scene-0 panel of the timed pack for level 3 and enters the chapter.
    static void Enter(string minutes)
    {
        Do("set levelId 3");
        Do("set moveSpeed 2");
        Do("set farSpeed 30");
        Do("set timeDown " + minutes);
        Do("click enterBtn");
        Host.Run(0.5f);
    }

    [Fact]
    public void CountdownEndsInTimeOverAndRestartReloads()
    {
        Start(0, PackType.Level4Repeat);
        Enter("2");
        Assert.Equal(4, Host.ActiveScene);
        Assert.Equal(2, GameController._instance.MoveSpeed);
        Assert.Equal(30, GameController._instance.FarSpeed);
        // The entered speeds win over the chapter's own speeds from config.
        var cam = Camera.main.GetComponent<CameraController>();
        Assert.Equal(new[] { 2f, 30f }, new[] { cam.moveSpeed, cam.farSpeed });
        Assert.Equal("01:59", TextOf("countDownText"));
        Host.Run(1);
        Assert.Equal("01:58", TextOf("countDownText"));

        Do("click nextBtn");
        Do("click nextBtn");
        Do("click shell");
        Assert.Null(Find("TimeOver"));
        Host.Run(120);
        Assert.Equal("00:00", TextOf("countDownText"));
        Assert.Equal("1", TextOf("textCount"));

        Do("click btnRestart");
        Host.Run(0.5f);
        Assert.Equal(4, Host.ActiveScene);
        Assert.Null(Find("TimeOver"));
        Assert.Equal("01:59", TextOf("countDownText"));
        // The saved find stays, but this run's count starts again at zero.
        Assert.Equal(1, GameDataManager.Count(3));
        Assert.Equal(0, FindTargetController.instance.findedTargetCount);
    }

    [Fact]
    public void TimeThatIsNotANumberGivesFifteenMinutes()
    {
        Start(0, PackType.Level4Repeat);
        Enter("two");
        Assert.Equal(900, GameController._instance.timedown);
        Assert.Equal("14:59", TextOf("countDownText"));
    }
}
