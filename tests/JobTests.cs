/*
 * Drives the game through Program's load, click, axis, key and run calls, the same ones the
 * console host uses, and checks both script fields and the text Run reports. Input, Application
 * and the object list are static and shared. So the constructor, run before each test, clears
 * axes, keys and the quit flag, and each test begins by loading a scene, which drops the previous
 * objects. Races are driven by throttle and steering axes over counted frames of 0.02 seconds.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    public JobTests()
    {
        Input.axes.Clear();
        Input.keys.Clear();
        Application.quit = false;
    }

    static T Load<T>(string scene)
    {
        Program.Load(scene);
        // Returns the first active instance in creation order; its Start has not run yet, because
        // the scene was built at the end of Load's frame.
        return Object.FindObjectsOfType<T>()[0];
    }

    [Fact]
    public void MenuButtonsLoadTheRacesAndQuit()
    {
        Program.Load("mainMenu");
        Program.Click("onclickSinglePlayer");
        // The click only marks the scene pending, so one more frame builds it before the header is
        // checked.
        Assert.StartsWith("singlePlayer", Program.Run(1));
        Program.Load("mainMenu");
        Program.Click("onclickMultiPlayer");
        Assert.StartsWith("Track", Program.Run(1));
        Program.Load("mainMenu");
        Program.Click("onclickQuit");
        // Quit only sets the flag, so nothing stops and the test can assert it.
        Assert.True(Application.quit);
    }

    [Fact]
    public void ThrottleDrivesAndSteersTheCar()
    {
        CarController car = Load<CarController>("singlePlayer");
        Input.axes["Vertical"] = 1f;
        Input.axes["Horizontal"] = 0.5f;
        Program.Run(10);
        Assert.True(car.theRB.velocity.z > 0f);
        Assert.True(car.transform.rotation.eulerAngles.y > 0f);
        // The car's root is expected to follow its Rigidbody sphere exactly.
        Assert.Equal(car.theRB.transform.position, car.transform.position);
        Assert.Equal(12.5f, car.rightFrontWheel.localRotation.eulerAngles.y, 3);
        Assert.Equal(car.maxEmissionValue, car.dustTrail[0].emission.rateOverTime);
        // The expected value is the speed in m/s times 3.6, which gives km/h, divided by maxSpeed:
        // 10 m/s with a maxSpeed of 100 gives 0.36.
        Assert.Equal(car.theRB.velocity.magnitude * 3.6f / car.maxSpeed, car.carspeed, 4);
    }

    [Fact]
    public void ReverseIsWeakerThanForward()
    {
        CarController car = Load<CarController>("singlePlayer");
        Input.axes["Vertical"] = -1f;
        Program.Run(10);
        float reverse = car.theRB.velocity.z;
        car = Load<CarController>("singlePlayer");
        Input.axes["Vertical"] = 1f;
        Program.Run(10);
        // Both directions get the same ten frames: reverse must move backwards, but more slowly
        // than forward.
        Assert.True(reverse < 0f && -reverse < car.theRB.velocity.z);
    }

    [Fact]
    public void NoSteeringOrDustWithoutThrottle()
    {
        CarController car = Load<CarController>("singlePlayer");
        Input.axes["Horizontal"] = 1f;
        Program.Run(10);
        Assert.Equal(0f, car.transform.rotation.eulerAngles.y);
        Assert.Equal(0f, car.dustTrail[0].emission.rateOverTime);
    }

    [Fact]
    public void InTheAirTheCarIsPulledDownAndNotDriven()
    {
        CarController car = Load<CarController>("singlePlayer");
        car.transform.position = new Vector3(0f, 5f, 0f);
        Input.axes["Vertical"] = 1f;
        Program.Run(5);
        // Rigidbody.Step adds no gravity, so this downward velocity must come from a force the car
        // script applies while airborne.
        Assert.True(car.theRB.velocity.y < 0f);
        Assert.Equal(0f, car.theRB.velocity.z);
        Assert.Equal(0f, car.dustTrail[0].emission.rateOverTime);
    }

    [Fact]
    public void SecondLapWinsTheRaceAndStopsTheTimer()
    {
        CarController car = Load<CarController>("singlePlayer");
        Input.axes["Vertical"] = 1f;
        // Fifty frames is one second of throttle, which must carry the car through the trigger
        // spanning z 18 to 22.
        Assert.Contains("Lap: Lap:1", Program.Run(50));
        Input.axes["Horizontal"] = 1f;
        // Steering and then driving straight must bring the car back through the line for the
        // second pass.
        Program.Run(50);
        Input.axes["Horizontal"] = 0f;
        string shown = Program.Run(100);
        Assert.Contains("Lap: Lap:2", shown);
        Assert.Contains("youWon: You won", shown);
        float speed = car.theRB.velocity.magnitude;
        // Ten more frames must leave every shown line unchanged, timer and pitch included, while
        // the car slows.
        Assert.Equal(shown, Program.Run(10));
        Assert.True(car.theRB.velocity.magnitude < speed);
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsSinceTheStart()
    {
        Program.Load("singlePlayer");
        // 3251 frames of 0.02 s are about 65 seconds, shown as 1 minute and 5.0 seconds with
        // unpadded seconds.
        Assert.Contains("timer: 1:5.0", Program.Run(3251));
    }

    [Fact]
    public void EscapeLeavesEachRaceAndOtherScenesButtonsDoNothing()
    {
        foreach (string scene in new[] { "singlePlayer", "Track" })
        {
            Program.Load(scene);
            Program.Click("onclickQuit");
            // The quit button exists only on the menu, so in a race Click finds no script and
            // prints a notice instead.
            Assert.False(Application.quit);
            Assert.StartsWith(scene, Program.Run(1));
            // Escape, held for one run, returns to the menu.
            Input.keys.Add("escape");
            Assert.StartsWith("mainMenu", Program.Run(1));
        }
        // The menu has no retry method, so this click does nothing.
        Program.Click("retryBtnClicked");
        Assert.StartsWith("mainMenu", Program.Run(1));
    }

    [Fact]
    public void EnginePitchFollowsCarspeedNeverBelowMinPitch()
    {
        audioController single = Load<audioController>("singlePlayer");
        Program.Run(1);
        Assert.Equal(single.minPitch, single.engineSound.pitch);
        Input.axes["Vertical"] = 1f;
        // Vertical1 is set ahead of time, so after the Track loads car1 drives, while car2, with
        // no Vertical2, stays still.
        Input.axes["Vertical1"] = 1f;
        Program.Run(20);
        Assert.True(single.engineSound.pitch > single.minPitch);
        Assert.Equal(single.cc.carspeed, single.engineSound.pitch);
        Program.Load("Track");
        audioControllerMp[] multi = Object.FindObjectsOfType<audioControllerMp>();
        Program.Run(20);
        Assert.Equal(multi[0].cc.carspeed, multi[0].engineSound.pitch);
        Assert.True(multi[0].engineSound.pitch > multi[1].minPitch);
        // The idle car2 stays at its minPitch.
        Assert.Equal(multi[1].minPitch, multi[1].engineSound.pitch);
    }

    [Fact]
    public void CameraEasesBehindItsCarAndLooksAtIt()
    {
        followPlayer camera = Load<followPlayer>("singlePlayer");
        camera.player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Program.Run(100);
        Vector3 toCar = camera.player.transform.position - camera.transform.position;
        // Turned 90 degrees about y, the car faces +x, so the camera settles 7 behind it along x
        // and 3 above it.
        Assert.True((toCar - new Vector3(7f, -3f, 0f)).magnitude < 0.01f);
        // The camera's forward, scaled by the distance, equals the vector to the car, so the
        // camera looks straight at it.
        Assert.True((camera.transform.forward * toCar.magnitude - toCar).magnitude < 0.01f);
    }

    [Fact]
    public void FirstToTheSecondLapWinsTheTwoPlayerRace()
    {
        Program.Load("Track");
        carMultiplayer[] cars = Object.FindObjectsOfType<carMultiplayer>();
        Input.axes["Vertical1"] = 1f;
        string shown = Program.Run(50);
        // Only car1 has throttle, so only its lap counter moves.
        Assert.Contains("Lap1: Lap:1", shown);
        Assert.Contains("Lap2: Lap:0", shown);
        Input.axes["Horizontal1"] = 1f;
        Program.Run(50);
        Input.axes["Horizontal1"] = 0f;
        Assert.Contains("youWon: Player1 won", Program.Run(100));
        Input.axes["Vertical2"] = 1f;
        Program.Run(10);
        // After the win, car2 stays at rest despite its throttle, and neither car is controllable.
        Assert.Equal(0f, cars[1].theRB.velocity.magnitude);
        Assert.False(cars[0].canControl || cars[1].canControl);
    }

    [Fact]
    public void RetryReloadsTheTrackAfresh()
    {
        Program.Load("Track");
        Input.axes["Vertical1"] = 1f;
        Assert.Contains("Lap1: Lap:1", Program.Run(50));
        Program.Click("retryBtnClicked");
        string shown = Program.Run(1);
        Assert.StartsWith("Track", shown);
        // Retry builds fresh objects, so the lap count starts again at 0.
        Assert.Contains("Lap1: Lap:0", shown);
    }

    [Fact]
    public void CarControllerMultiStopsAtTheThirdPass()
    {
        Program.Load("mainMenu");
        // A test scene is built on top of the menu's objects: a GUI object with no win label,
        // three finish lines at z 10, 30 and 60, and one car.
        new GameObject("gui") { tag = "GuiHandler" }.AddComponent<GuiHandlerScript>();
        Program.FinishLine(10f);
        Program.FinishLine(30f);
        Program.FinishLine(60f);
        CarControllerMulti car = Program.Car<CarControllerMulti>("car", "", 0f);
        Input.axes["Vertical"] = 1f;
        Program.Run(55);
        // After 55 frames the car must be past the second line's far edge at z 32 but short of the
        // third line's near edge at z 58.
        Assert.InRange(car.theRB.transform.position.z, 32f, 58f);
        Assert.True(car.carspeed > 0f);
        Program.Run(40);
        Assert.True(car.theRB.transform.position.z > 62f);
        // Once past the third line, the car's carspeed has dropped to zero.
        Assert.Equal(0f, car.carspeed);
    }
}
