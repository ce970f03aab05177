/*
 * Checks three timed presentation scripts. Scene 3 holds credits that wait before a song starts,
 * then scroll down to a stop and show a thank-you object. A DemoScript hides one object and shows
 * others once the sheet reports game over. Three TipUIScript texts fade in together and drift.
 * Each then fades out on a click, on game over, or only on a direct Click call, depending on its
 * private flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CreditsAndTipTests : World
{
    [Fact]
    public void CreditsWaitThenScrollToTheStopAndThank()
    {
        Scenes.Register();
        SceneManager.Load(3);
        var credits = GameObject.Find("Credits").transform;
        Engine.Step(45);
        // After 45 steps nothing has started and the credits still sit at y 0.
        Assert.Null(GameObject.Find("Song"));
        Assert.Equal(0f, credits.position.y);
        Engine.Step(10);
        Assert.NotNull(GameObject.Find("Song"));
        Assert.Null(GameObject.Find("Thank You"));
        Engine.Step(200);
        // The thank-you shows only after the credits have scrolled to y -4 or lower.
        Assert.True(credits.position.y <= -4f);
        Assert.NotNull(GameObject.Find("Thank You"));
        Engine.Step(400);
        var y = credits.position.y;
        Engine.Step();
        // After a long run, one more step moves the credits by less than 0.001, so the scroll has
        // stopped.
        Assert.Equal(y, credits.position.y, 3);
    }

    [Fact]
    public void DemoSwapsItsObjectsOnceTheGameIsOver()
    {
        Level();
        var demo = new GameObject("Demo");
        var end = new GameObject("End");
        end.SetActive(false);
        // Engine.Set returns the component, so both private fields are set in one chained call.
        Engine.Set(Engine.Set(GameObject.Find("Mobius").AddComponent<DemoScript>(), "_disable", demo), "_enable", new[] { end });
        Engine.Step(5);
        Assert.True(demo.activeSelf && !end.activeSelf);
        // The restart key sets game over, which triggers the swap.
        Hold("R");
        Engine.Step(2);
        Assert.True(!demo.activeSelf && end.activeSelf);
        // End stays off after being switched off by hand, so the swap happens once and is not
        // forced every frame.
        end.SetActive(false);
        Engine.Step();
        Assert.False(end.activeSelf);
    }

    [Fact]
    public void TipsFadeInFloatAndFadeOutOnClickOrGameOver()
    {
        var tips = new TipUIScript[3];
        var sheet = new GameObject("Mobius") { tag = "Mobius" }.AddComponent<MobiusScript>();
        // The sheet's own update is off, so GameOver changes only when the test sets it.
        sheet.enabled = false;
        Engine.Build(() =>
        {
            new GameObject("FixedTime").AddComponent<FixedTime>();
            for (var i = 0; i < 3; i++)
            {
                var go = new GameObject("Tip", typeof(RectTransform), typeof(Text), typeof(Shadow));
                tips[i] = Engine.Set(go.AddComponent<TipUIScript>(), "_waitBeforeDisplay", 0.5f);
                // Tip 0 reacts to the mouse click, tip 2 to game over, and tip 1 to neither.
                Engine.Set(tips[i], "_clickToRemove", i == 0);
                Engine.Set(tips[i], "_disappearOnGameOver", i == 2);
            }
        });
        Text Text(int i) => tips[i].GetComponent<Text>();
        Engine.Step(20);
        // Twenty steps are still inside the 0.5 wait, so tip 0 is fully transparent.
        Assert.Equal(Color.clear, Text(0).color);
        Engine.Step(100);
        Assert.All(tips, t => Assert.True(t.GetComponent<Text>().color.a > 0.9f && t.GetComponent<Shadow>().effectColor.a > 0.45f));
        // Floating moves tip 0 away from its zero anchored position.
        Assert.NotEqual(Vector2.zero, tips[0].GetComponent<RectTransform>().anchoredPosition);

        Click();
        sheet.GameOver = true;
        Engine.Step(30);
        Assert.True(Text(0).color.a < 0.01f && Text(2).color.a < 0.01f);
        Assert.True(Text(1).color.a > 0.9f);
        // Calling Click on the tip itself fades tip 1 even though its _clickToRemove is false.
        tips[1].Click();
        Engine.Step(30);
        Assert.True(Text(1).color.a < 0.01f);
    }
}
