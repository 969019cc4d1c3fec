/*
 * Drives the tutorial run of Parkour under XinShou, where the game pauses at four points until the
 * right screen press. Build creates the UI with its four tips hidden, a stop button with a
 * collider, and a runner at x -4700. It also sets the shared fields, so it must run before the
 * helpers. RunToTip steps 0.02 s frames until timeScale reaches 0 and checks which tip shows.
 * Press touches the screen at an x and checks whether play resumes, which must start a leap, hide
 * the tips and re-enable the stop button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    private Parkour par;
    private GameObject[] tips;
    private GameObject stop;

    private void Build(bool test)
    {
        Player.Reset();
        gameStartUI ui = Player.Load<gameStartUI>("gameStartUI");
        tips = ui.NewTips;
        foreach (GameObject tip in tips)
            tip.SetActive(false);
        ui.gameObject.SetActive(true);
        stop = new GameObject("001_Btn_Stop");
        stop.AddComponent<Collider>();
        GameObject ren = new GameObject("Ren");
        ren.transform.position = new Vector3(-4700f, 0f, 0f);
        ren.AddComponent<Rigidbody>();
        ren.AddComponent<KongZhi>();
        par = ren.AddComponent<Parkour>();
        par.pao_Play = true;
        par.test = test;
        new GameObject("XinShou").AddComponent<XinShou>();
    }

    /// <summary>Runs until the game pauses, then checks which tip shows (none in test mode).</summary>
    private Vector3 RunToTip(int tip)
    {
        // The 5000-frame cap, 100 s of game time, ends the loop if no pause comes, and the assert
        // below then fails.
        for (int i = 0; i < 5000 && Time.timeScale > 0f; i++)
            Player.Frame(0.02f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Enumerable.Range(0, 4).Select(i => i == tip), tips.Select(t => t.activeSelf));
        // The stop button's collider is off while a tip shows. With tip -1, the test-mode case, it
        // stays on.
        Assert.Equal(tip < 0, stop.collider.enabled);
        return par.transform.position;
    }

    private void Press(float x, bool releases)
    {
        Player.Press(new Vector3(x, 300f, 0f));
        Player.Frame(0.02f);
        Assert.Equal(releases ? 1f : 0f, Time.timeScale);
        if (releases)
        {
            Assert.True(par.leap_Play);
            Assert.DoesNotContain(tips, t => t.activeSelf);
            Assert.True(stop.collider.enabled);
        }
    }

    [Fact]
    public void EachTipPausesUntilItsOwnPress()
    {
        Build(false);
        Assert.InRange(RunToTip(0).x, -4650f, -4500f);
        Press(700f, true);
        Assert.InRange(RunToTip(1).x, -4300f, -4220f);
        // Tip 1 ignores a press at x 700 and resumes only at x 100.
        Press(700f, false);
        Press(100f, true);
        while (par.leap_Play)
            Player.Frame(0.02f);
        // Readying "KongFan" leads to tip 2, which ignores x 100 and resumes at x 700. That press
        // clears DongZuo_ready.
        par.DongZuo_ready = "KongFan";
        RunToTip(2);
        Press(100f, false);
        Press(700f, true);
        Assert.Null(par.DongZuo_ready);
        Assert.InRange(RunToTip(1).x, -2315f, -2278f);
        Press(100f, true);
        // Tip 3 comes while falling: past x -2275, at least 20 high and moving down. A press at x
        // 480 resumes it.
        Vector3 falling = RunToTip(3);
        Assert.True(falling.x >= -2275f && falling.y >= 20f && par.gameObject.rigidbody.velocity.y < 0f);
        Press(480f, true);
    }

    [Fact]
    public void TestModePausesWithoutTips()
    {
        Build(true);
        // In test mode the run still pauses, but with no tip shown.
        RunToTip(-1);
        Press(700f, true);
    }
}
