/*
 * Drives a whole Scene through its text commands and checks Scene's fields and the static
 * Advertisement, Application and Screen values. Each test builds its own Scene, whose constructor
 * resets the engine. Most tests begin from Started, because the ad shown on the first frame stops
 * taps until focus closes it. Press and Tap aim at a button's position, which the camera at the
 * origin maps straight to screen coordinates.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Each feature through the scene as the example builds it, driven by its commands.
public class SceneTests {
  // A scene after its first frame, with the ad shown at start closed.
  static Scene Started() {
    var scene = new Scene();
    scene.Run("wait 0.1");
    scene.Run("focus");
    return scene;
  }

  static void Press(Scene scene, string tag) {
    var p = scene.buttons.Find(b => b.tag == tag).transform.position;
    scene.Run($"down {p.x} {p.z}");
  }

  static void Tap(Scene scene, string tag) {
    Press(scene, tag);
    scene.Run("up");
  }

  [Fact]
  public void SpiralsTurnByTheirRotationTimesSpeed() {
    var scene = Started();
    scene.Run("wait 1");
    // Twelve frames of 0.1 s have passed (one, one, then ten) at 90 degrees a second and speed 1,
    // which gives 108.
    Assert.Equal(108, scene.spirals[0].eulerAngles.y, 2);
    scene.speed.currentSpeed = -2;
    scene.Run("wait 1");
    // Ten frames at speed -2 turn the spiral back 180 degrees: 108 - 180 = -72, which wraps to
    // 288.
    Assert.Equal(288, scene.spirals[0].eulerAngles.y, 2);
  }

  [Fact]
  public void SpeedButtonsStepTheSpeedWithTheSettingsMenuOpen() {
    var scene = Started();
    Tap(scene, "SettingsButton");
    // The speed buttons sit in the settings menu and stay inactive until it opens.
    Tap(scene, "SpeedRight");
    Assert.Equal(1.2f, scene.speed.currentSpeed, 3);
    Tap(scene, "SpeedLeft");
    Tap(scene, "SpeedLeft");
    Assert.Equal(0.8f, scene.speed.currentSpeed, 3);
  }

  [Fact]
  public void SettingsMenuOpensClosesAndSwitchesSetsRoundTheEnds() {
    var scene = Started();
    Tap(scene, "SettingsButton");
    Assert.True(scene.settings.activeSelf);
    // From set 0, SetDown wraps to set 2, and SetUp from set 2 wraps back to set 0.
    Tap(scene, "SetDown");
    Assert.Equal([false, false, true], scene.sets.Select(s => s.activeSelf));
    Tap(scene, "SetUp");
    Assert.Equal([true, false, false], scene.sets.Select(s => s.activeSelf));
    Tap(scene, "SettingsButton");
    Assert.False(scene.settings.activeSelf);
    scene.Run("key Menu");
    Assert.True(scene.settings.activeSelf);
    scene.Run("key Escape");
    Assert.False(scene.settings.activeSelf || scene.quit.activeSelf);
  }

  [Fact]
  public void SettingsMenuOpenedOverTheQuitMenuWorks() {
    var scene = Started();
    scene.Run("key Escape");
    scene.Run("key Menu");
    Tap(scene, "SetUp");
    Assert.True(scene.sets[1].activeSelf);
    Assert.False(scene.quit.activeSelf);
  }

  [Fact]
  public void QuitMenuAsksForAnAdAndQuitsOrCloses() {
    var scene = Started();
    scene.Run("wait 300");
    scene.Run("key Escape");
    Assert.True(scene.quit.activeSelf);
    // One ad was shown at start and one more with the quit menu, after 300 s had passed.
    Assert.Equal(2, Advertisement.shown);
    // Taps are not acted on while an ad is showing, so the test closes it by hand.
    Advertisement.isShowing = false;
    Tap(scene, "QuitNo");
    Assert.False(scene.quit.activeSelf || Application.quitRequested);
    scene.Run("key Escape");
    Tap(scene, "QuitYes");
    Assert.True(Application.quitRequested);
    Application.quitRequested = false;
    scene.Run("key Escape");
    Assert.True(Application.quitRequested);
  }

  [Fact]
  public void AdShowsAtStartThenOnFocusAtMostOncePerInterval() {
    var scene = new Scene();
    scene.Run("wait 0.1");
    Assert.True(Advertisement.isShowing);
    scene.Run("focus");
    Assert.Equal(1, Advertisement.shown);
    scene.Run("wait 300");
    Advertisement.ready = false;
    scene.Run("focus");
    scene.Run("focus");
    Advertisement.ready = true;
    scene.Run("wait 0.5");
    // The two focus events while the service was not ready add only one ad in all, shown within
    // 0.5 s of it becoming ready.
    Assert.Equal(2, Advertisement.shown);
  }

  [Fact]
  public void AdPollsEveryHalfSecondUntilTheServiceIsReady() {
    var scene = new Scene();
    Advertisement.ready = false;
    scene.Run("wait 0.7");
    Advertisement.ready = true;
    scene.Run("wait 0.1");
    // The service has been ready since 0.7 s, yet no ad has appeared by 0.8 s; one has appeared by
    // 1.4 s.
    Assert.Equal(0, Advertisement.shown);
    scene.Run("wait 0.6");
    Assert.Equal(1, Advertisement.shown);
  }

  [Fact]
  public void TapsActOncePerPressOnAButtonAndNotUnderAnAd() {
    var scene = new Scene();
    scene.Run("wait 0.1");
    Tap(scene, "SettingsButton");
    // The ad from the first frame is still showing, so this tap does nothing.
    Assert.False(scene.settings.activeSelf);
    scene.Run("focus");
    scene.Run("down 5 5");
    scene.Run("up");
    Assert.False(scene.settings.activeSelf || scene.quit.activeSelf);
    Press(scene, "SettingsButton");
    scene.Run("wait 0.1");
    // Holding the press over another frame still leaves the menu open, so a press acts once and
    // does not wait for the release.
    Assert.True(scene.settings.activeSelf);
  }

  [Fact]
  public void PressedButtonDarkensOnItsOwnMaterialOnly() {
    var scene = Started();
    // After the first frame the renderer already holds its own copy, which is not scene.material.
    var material = scene.buttons[0].GetComponent<Renderer>().sharedMaterial;
    Press(scene, "SettingsButton");
    Assert.Equal((0.1f, 0.3f, 0.5f, 1f), (material.color.r, material.color.g, material.color.b, material.color.a));
    Assert.Equal(0.5f, scene.material.color.a);
    scene.Run("up");
    Assert.Equal((0.2f, 0.5f), (material.color.r, material.color.a));
  }

  [Fact]
  public void ScreenStaysAwakeAndFollowsTheDeviceButNotWhenFlat() {
    var scene = Started();
    Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    scene.Run("turn LandscapeRight");
    Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
    scene.Run("turn FaceUp");
    Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
  }

  [Fact]
  public void MenuTurnsWithTheDeviceLandscapesSwappedOnListedAmazonModels() {
    var scene = Started();
    scene.Run("key Menu");
    scene.Run("turn LandscapeLeft");
    Assert.Equal(270, scene.settings.transform.eulerAngles.z);
    scene.Run("device Amazon KFJWI");
    // The device command runs no frame, so this frame is what lets the menu see the new model.
    scene.Run("wait 0.1");
    Assert.Equal(90, scene.settings.transform.eulerAngles.z);
  }

  [Fact]
  public void StretchedButtonIsHitAtItsEdge() {
    var scene = Started();
    // The point 11, 29 lies just inside the corner of SettingsButton, which covers x 10 to 50 and
    // y 10 to 30.
    scene.Run("down 11 29");
    scene.Run("up");
    Assert.True(scene.settings.activeSelf);
  }
}
