/*
 * Drives the game headlessly through Program's text commands and checks the scenes, ship, camera,
 * rockets, asteroids, HUD and VR switch against timed expectations. Each test boots a scene with
 * Program.Boot, advances it with "wait", "click", "drag" and "send" commands, and reads results
 * from Engine.Objects, components and GameManager. Logged lines reach the console, so the captured
 * output doubles as an event record that Count searches. The engine's statics persist between
 * tests, so the constructor resets what the tests change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is shared, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Holds everything written to the console during one test, including Debug.Log lines such as
    /// "FIRE" and the "scene N" lines that Count looks for.
    /// </summary>
    private readonly StringWriter _output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this resets the shared statics: it gives the
    /// test a fresh output buffer, releases the mouse and runs "gyro" with no angles.
    /// </summary>
    public GameTests() {
        Console.SetOut(_output);
        Input.mouseButton = false;
        Run("gyro");
    }

    private static void Run(params string[] commands) {
        foreach (var command in commands) {
            Program.Run(command);
        }
    }

    private static GameObject Find(string nameOrTag) => Program.Find(nameOrTag, false);

    private static T Get<T>(string nameOrTag) => Find(nameOrTag).GetComponent<T>();

    private static List<GameObject> Named(string name) => Engine.Objects.Where(o => o.name == name).ToList();

    private static List<GameObject> Asteroids => GameManager.GetInstance().GetAsteroids();

    /// <summary>
    /// Lines are trimmed so a trailing "\r" from Console.WriteLine still matches; the count covers
    /// all output since the constructor, not just the last command.
    /// </summary>
    private int Count(string line) => _output.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void SplashLoadsTheMenuAfterTenSeconds() {
        Program.Boot(0);
        Run("wait 9.9");
        // At 9.9 seconds the splash has not switched yet; the extra 0.2 seconds crosses the
        // ten-second mark.
        Assert.Equal(0, Count("scene 1"));
        Run("wait 0.2");
        Assert.Equal(1, Count("scene 1"));
        Assert.NotNull(Get<MenuScript>("Menu"));
    }

    [Fact]
    public void MenuLoadsTheGameOrTheMenuAndQuits() {
        Program.Boot(1);
        Run("send Menu LoadMainMenu", "wait 0.1");
        // Two are expected because booting scene 1 already logged one "scene 1" line before the
        // reload added the second.
        Assert.Equal(2, Count("scene 1"));
        Run("send Menu PlayGame", "wait 0.1");
        Assert.NotNull(Get<GameManager>("GameManager"));

        // Main reads these commands from standard input; after QuitGame the "show Menu" line must
        // print nothing, so reading stops once the game quits.
        Console.SetIn(new StringReader("wait 10.1\nsend Menu QuitGame\nshow Menu\n"));
        Program.Main();
        Assert.True(Application.isQuitting);
        Assert.DoesNotContain("Menu [", _output.ToString());
        // The flag is static, so it is cleared to keep later tests from starting in a quitting
        // state.
        Application.isQuitting = false;
    }

    [Fact]
    public void ShipFliesAlongItsFacingAndTurnsWhereTheCameraLooks() {
        Program.Boot(2);
        Run("wait 0.1");
        var player = Find("Player").transform;
        var start = player.position;
        Run("wait 1");
        // The ship faces yaw 180, so it moves along -z; at the speed of 10 that HudShows later
        // reads, one second covers 10 units.
        Assert.Equal(-10, player.position.z - start.z, 1);
        Assert.Equal(start.x, player.position.x, 2);
        Assert.Equal(180, player.rotation.eulerAngles.y, 1);

        Run("drag 300 0", "wait 1");
        // After the drag the ship has turned past 182 degrees but no further than the camera's
        // yaw, so it follows the camera without overshooting.
        Assert.InRange(player.rotation.eulerAngles.y, 182, Find("Main Camera").transform.rotation.eulerAngles.y);
        Assert.Equal(Find("Main Camera").transform.localRotation.y, Find("steer").transform.localRotation.x, 2);
    }

    [Fact]
    public void CameraFollowsTheGyroscopeOrTheDrag() {
        Program.Boot(2);
        Run("wait 0.1");
        var camera = Find("Main Camera");
        // The constructor's no-angle "gyro" leaves the button hidden; the three-angle command
        // below makes it show after a reboot.
        Assert.False(Find("GyroButton").activeSelf);
        Run("drag 300 0");
        Assert.InRange(camera.transform.rotation.eulerAngles.y, 190, 240);

        Run("gyro 90 30 0");
        Program.Boot(2);
        Run("wait 0.5");
        camera = Find("Main Camera");
        var gyroCam = camera.GetComponent<GyroCam>();
        Assert.True(Find("GyroButton").activeSelf);
        Assert.Equal(330, camera.transform.rotation.eulerAngles.z, 0);
        Run("send MainCamera SetManualInput", "drag 300 0");
        Assert.True(gyroCam.ManualInput);
        Assert.NotEqual(330, camera.transform.rotation.eulerAngles.z, 0);
        // Switching back to the gyroscope is delayed: still manual at 0.9 seconds, gyro again by
        // 1.1.
        Run("send MainCamera SetGyroInput", "wait 0.9");
        Assert.True(gyroCam.ManualInput);
        Run("wait 0.2");
        Assert.False(gyroCam.ManualInput);
        Assert.Equal(330, camera.transform.rotation.eulerAngles.z, 0);

        Run("send MainCamera HardSetRotation 0 90 0", "wait 2");
        Assert.False(gyroCam.FollowGyro);
        // A yaw of 90 degrees points forward along +x, and the hard set also stops the camera from
        // following the gyroscope.
        Assert.InRange(Vector3.Distance(new Vector3(1, 0, 0), camera.transform.forward), 0, 0.01f);
    }

    [Fact]
    public void ClickFiresRocketsThatExplodeAndGo() {
        Program.Boot(2);
        // The second click comes too soon after the first and fires nothing; after a further 0.4
        // seconds a click fires again.
        Run("wait 0.1", "click", "click");
        Assert.Equal(1, Count("FIRE"));
        Run("wait 0.4", "click");
        Assert.Equal(2, Count("FIRE"));
        var rockets = Named("Rocket(Clone)");
        // Shots alternate sides, right spawn first and left second.
        Assert.Equal(Find("SpawnRight").transform.position.x, rockets[0].transform.position.x, 1);
        Assert.Equal(Find("SpawnLeft").transform.position.x, rockets[1].transform.position.x, 1);
        Assert.Equal(-25, rockets[0].GetComponent<Rigidbody>().velocity.z, 1);
        Assert.NotEqual(0, rockets[0].transform.rotation.eulerAngles.z, 1);

        // The message reaches the first rocket only, which is why rockets[0] is the one checked as
        // hit.
        Run("send Rocket(Clone) OnCollisionEnter Planet", "wait 0.1");
        var hit = rockets[0].transform;
        Assert.True(hit.FindChild("Explosion").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(hit.FindChild("Particles").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(hit.GetComponent<AudioSource>().isPlaying);
        Assert.False(hit.GetComponent<MeshRenderer>().enabled);
        // A rocket hitting the planet leaves the asteroid count at its starting two.
        Assert.Equal(2, Asteroids.Count);
        Run("wait 6.1");
        Assert.Equal(new[] { rockets[1] }, Named("Rocket(Clone)"));

        // The unhit rocket, fired at about 0.5 seconds, explodes on its own by about 11.2 seconds
        // and is gone six seconds later.
        Run("wait 4.5");
        Assert.True(rockets[1].transform.FindChild("Explosion").GetComponent<ParticleSystem>().isPlaying);
        Run("wait 6");
        Assert.Empty(Named("Rocket(Clone)"));
    }

    [Fact]
    public void AsteroidsComeInWavesAndLeaveTheField() {
        Program.Boot(2);
        Run("wait 4.9");
        Assert.Equal(2, Asteroids.Count);
        Run("wait 5.2");
        // Either 4 or 6 is accepted, since a new pair of asteroids may or may not have arrived
        // right at the ten-second boundary.
        Assert.Contains(Asteroids.Count, new[] { 4, 6 });

        var gone = Asteroids[0];
        int count = Asteroids.Count;
        Run("send GameManager OnTriggerExit Asteroid", "wait 0.1");
        Assert.Equal(count - 1, Asteroids.Count);
        Assert.DoesNotContain(gone, Engine.Objects);
    }

    [Fact]
    public void AnAsteroidHitTakesHealthAndPopsTheImages() {
        Program.Boot(2);
        // One asteroid hit costs 20 of the full health of 100, leaving 80.
        Run("wait 0.1", "send Player OnCollisionEnter Asteroid", "wait 0.75");
        Assert.Equal(80, GameManager.GetInstance().GetPlayerHealth());
        var pops = new[] { Get<Image>("LeftHealthPop"), Get<Image>("RightHealthPop") };
        // The pop images appear nearly full at 0.75 seconds and are hidden again 0.8 seconds
        // later.
        Assert.All(pops, pop => Assert.True(pop.enabled && pop.fillAmount > 0.95f));
        Run("wait 0.8");
        Assert.All(pops, pop => Assert.False(pop.enabled));
    }

    [Fact]
    public void LeavingTheFieldWarnsAndKillsAfterTenSeconds() {
        Program.Boot(2);
        Run("wait 0.1", "send GameManager OnTriggerExit Player", "wait 0.5");
        Assert.True(Get<AudioSource>("Player").isPlaying);
        Assert.True(Find("Canvas").activeSelf);
        var text = Get<Text>("WarningText");
        float alpha = text.color.a;
        Run("wait 0.2");
        // The warning text's alpha changes between samples, so it is expected to pulse while
        // outside.
        Assert.NotEqual(alpha, text.color.a);

        Run("send GameManager OnTriggerEnter Player", "wait 0.1");
        Assert.False(Get<AudioSource>("Player").isPlaying);
        Assert.False(Find("Canvas").activeSelf);

        // Re-entering cancelled the first countdown, so this exit starts a fresh ten seconds: no
        // scene 3 at 9.9, one by 10.2.
        Run("send GameManager OnTriggerExit Player", "wait 9.9");
        Assert.Equal(0, Count("scene 3"));
        Run("wait 0.3");
        Assert.Equal(1, Count("scene 3"));
    }

    [Fact]
    public void HittingThePlanetEndsTheGameWithTheTimePlayed() {
        Program.Boot(2);
        Run("wait 2", "send Player OnCollisionEnter Planet", "wait 0.1");
        Assert.Equal(1, Count("scene 3"));
        var lines = Get<Text>("Score").text.Split("\nYour Score: ");
        Assert.Equal("Game Over", lines[0]);
        // The score is parsed with the invariant culture; two seconds of waiting before the crash
        // plus the 0.1 after it puts it between 2 and 2.1.
        Assert.InRange(float.Parse(lines[1], CultureInfo.InvariantCulture), 2, 2.1f);
    }

    [Fact]
    public void ARingSpeedsTheShipUpThenAnotherTakesItsPlace() {
        Program.Boot(2);
        // Set before the first wait so the ring count is in place when the game starts.
        Get<GameManager>("GameManager").ActiveRings = 2;
        Run("wait 0.1");
        var ring = Program.Find("Ring", true);
        Run("send Ring OnTriggerEnter Player", "wait 2");
        Assert.Equal(30, GameManager.GetInstance().GetPlayerSpeed(), 3);
        Run("wait 1.5");
        Assert.Equal(30, GameManager.GetInstance().GetPlayerSpeed(), 3);
        Run("wait 2.5");
        // The boost holds 30 for at least 3.5 seconds and falls back to 10 within 6; the used ring
        // is then hidden and another keeps two active.
        Assert.Equal(10, GameManager.GetInstance().GetPlayerSpeed(), 3);
        Assert.False(ring.activeSelf);
        Assert.Equal(2, Engine.Objects.Count(o => o.tag == "Ring" && o.activeSelf));
    }

    [Fact]
    public void HudShowsHealthSpeedRadarAndCursor() {
        Program.Boot(2);
        Run("wait 0.1");
        Assert.Equal(1, Get<Image>("Healthbar").fillAmount);
        // Speed fill is current over a maximum of 30, so the starting 10 shows a third.
        Assert.Equal(10 / 30f, Get<Image>("Speed").fillAmount, 3);

        var indicator = Assert.Single(Find("Hologram").transform.children);
        // The radar places each indicator at the player-to-asteroid offset divided by 100 and
        // halved, so an asteroid 60 units ahead sits 0.3 units out; at z 1000 it is out of range
        // and hidden.
        var expected = (Asteroids[0].transform.position - Find("Player").transform.position) / 100 * 0.5f;
        Assert.InRange(Vector3.Distance(expected, indicator.localPosition), 0, 0.005f);
        Assert.True(indicator.GetComponent<MeshRenderer>().enabled);
        Asteroids[0].transform.position = new Vector3(0, 0, 1000);
        Run("wait 0.05");
        Assert.False(indicator.GetComponent<MeshRenderer>().enabled);

        var cursor = Find("Cursor");
        var turned = cursor.transform.rotation;
        Input.mouseButton = true;
        Run("wait 0.1");
        // Holding the button sets the cursor's Clicking flag and turns the cursor; releasing
        // clears the flag.
        Assert.True(cursor.GetComponent<Animator>().GetBool("Clicking"));
        Assert.NotEqual(turned, cursor.transform.rotation);
        Input.mouseButton = false;
        Run("wait 0.1");
        Assert.False(cursor.GetComponent<Animator>().GetBool("Clicking"));
    }

    [Fact]
    public void BeltCirclesThePlanetAndThingsSpin() {
        Program.Boot(2);
        Run("wait 0.1");
        var belt = Find("Belt").transform;
        Assert.Equal(30, belt.children.Count);
        var meteor = belt.children[0].position;
        var planet = Find("Planet").transform.rotation;
        var asteroid = Asteroids[0].transform.rotation;
        Run("wait 1");
        // All 30 belt meteors stay between 10 and 15 units from the belt centre while they move.
        Assert.All(belt.children, m => Assert.InRange(Vector3.Distance(m.position, belt.position), 9.99f, 15.01f));
        Assert.NotEqual(meteor, belt.children[0].position);
        Assert.NotEqual(planet, Find("Planet").transform.rotation);
        Assert.NotEqual(asteroid, Asteroids[0].transform.rotation);
    }

    [Fact]
    public void CardboardButtonSwitchesVrModeOnAndOff() {
        Program.Boot(2);
        Run("wait 0.1");
        var camera = Find("Main Camera");
        var button = Get<Image>("CardboardButton");
        Assert.False(camera.GetComponent<Cardboard>().enabled);
        // The button sprite reads cardboard0 while VR is off and cardboard3 while it is on.
        Assert.Equal("cardboard0", button.sprite.name);

        Run("send CardboardButton CardboardButtonClicked", "wait 0.5");
        var cardboard = camera.GetComponent<Cardboard>();
        Assert.True(cardboard.enabled && cardboard.VRModeEnabled);
        Assert.True(camera.GetComponent<StereoController>().enabled && camera.GetComponent<CardboardHead>().enabled);
        Assert.Equal("cardboard3", button.sprite.name);

        Run("send CardboardButton CardboardButtonClicked", "wait 0.5");
        Assert.False(cardboard.enabled || cardboard.VRModeEnabled || camera.GetComponent<CardboardHead>().enabled);
        Assert.Equal("cardboard0", button.sprite.name);
    }

    [Fact]
    public void ARocketBreaksTheAsteroidItHitsFirst() {
        Program.Boot(2);
        Run("wait 0.1", "click");
        var hit = Asteroids[0];
        Run("send Rocket(Clone) OnCollisionEnter Asteroid", "wait 0.1");
        // The hit asteroid is destroyed and two pieces take its place, turning 2 into 3; a second
        // send changes nothing, so a rocket breaks only the first asteroid it hits.
        Assert.Equal(3, Asteroids.Count);
        Assert.DoesNotContain(hit, Asteroids);
        Assert.DoesNotContain(hit, Engine.Objects);
        Run("send Rocket(Clone) OnCollisionEnter Asteroid", "wait 0.1");
        Assert.Equal(3, Asteroids.Count);
    }
}
