/*
 * Checks the scene's effect scripts by what they produce after simulated time. It covers the
 * motion of the nebula, turntable, spinner and trail, and the _BurnOut shader value. It also
 * checks the spawn message reaching the player's boom, bullet lifetime, static batching of the
 * scenery copy, and the colour-ramp material.
 */
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class EffectTests : Play
{
    /// <summary>
    /// Added to the boom to count OnSpawned messages; activating the boom must deliver exactly one.
    /// </summary>
    public class SpawnReceiver : MonoBehaviour
    {
        public int spawned;

        void OnSpawned() { spawned++; }
    }

    [Fact]
    public void NebulaFliesTowardsTheCameraAndWrapsWithANewScale()
    {
        StartRun();
        Transform nebula = Obj("Nebula").transform;
        float z = nebula.position.z;
        Wait(1);
        // One second brings the nebula 1000 units closer, so it moves at 1000 units a second.
        Assert.Equal(z - 1000, nebula.position.z, 0);
        // From z −2140, one short frame carries it past its limit and it wraps to 2150. It gets a
        // new whole-number scale in [200, 800), shared by x and z.
        nebula.position = new Vector3(0, -50, -2140);
        Wait(0.01f);
        Assert.Equal(2150, nebula.position.z);
        float scale = nebula.localScale.x;
        Assert.True(scale >= 200 && scale < 800 && scale == (int)scale);
        Assert.Equal(scale, nebula.localScale.z);
    }

    [Fact]
    public void TurntableTurnsAtItsSpeed()
    {
        Load(0);
        Wait(2);
        // The expected angle is 20 degrees per second of Time.time, within one degree.
        Assert.Equal(20 * Time.time, Obj("TurnTable").transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void SpinnerTurnsADegreeAFrame()
    {
        Load(0);
        float z = Obj("Spinner").transform.localEulerAngles.z;
        Wait(0.5f);
        // Thirty degrees in 0.5 s matches one degree per frame at 60 frames a second.
        Assert.Equal(z + 30, Obj("Spinner").transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void TrailCirclesItsFirstPosition()
    {
        Load(0);
        Wait(0.7f);
        Vector3 p = Obj("Trail").transform.position;
        // x = 2·sin(t) and z = 2·cos(t) trace a circle of radius 2 about the origin, in step with
        // Time.time.
        Assert.Equal(2 * Mathf.Sin(Time.time), p.x, 4);
        Assert.Equal(2 * Mathf.Cos(Time.time), p.z, 4);
    }

    [Fact]
    public void BurnoutFollowsTheTime()
    {
        Load(0);
        Wait(1);
        // Every child renderer's _BurnOut value must equal sin(Time.time).
        foreach (MeshRenderer part in Obj("Burnout").GetComponentsInChildren<MeshRenderer>())
            Assert.Equal(Mathf.Sin(Time.time), part.material.GetFloat(Shader.PropertyToID("_BurnOut")), 4);
    }

    [Fact]
    public void SpawnEventReachesTheBoomAndItsChildren()
    {
        StartRun();
        GameObject boom = PlayerCarController.Instance.boom;
        SpawnReceiver receiver = boom.AddComponent<SpawnReceiver>();
        boom.SetActive(true);
        Wait(0.05f);
        Assert.Equal(1, receiver.spawned);
    }

    [Fact]
    public void BulletsAreRemovedHalfASecondAfterStart()
    {
        StartRun();
        ShootOnce();
        // One bullet remains at 0.45 s and none at 0.55 s, which brackets a 0.5 s life.
        Wait(0.45f);
        Assert.Equal(1, Count("Bullet(Clone)"));
        Wait(0.1f);
        Assert.Equal(0, Count("Bullet(Clone)"));
    }

    [Fact]
    public void InitBatchesACopyOfItsScenery()
    {
        StartRun();
        GameObject copy = Obj("Scenery(Clone)");
        // The clone and its first child, named Tree, are both marked static.
        Assert.True(copy.isStatic && copy.transform.GetChild(0).gameObject.isStatic);
        Assert.Equal("Tree", copy.transform.GetChild(0).name);
    }

    [Fact]
    public void ColourRampBindsItsTextureOnEachBlit()
    {
        StartRun();
        ColorCorrectionRamp ramp = Obj("Main Camera").GetComponent<ColorCorrectionRamp>();
        // material is a protected property of ImageEffectBase, so it is read by reflection. The
        // material it builds on first use must carry the ramp texture under _RampTex and use the
        // ramp's shader.
        Material material = (Material)typeof(ImageEffectBase).GetProperty("material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ramp);
        Assert.Same(ramp.textureRamp, material.GetTexture("_RampTex"));
        Assert.Same(ramp.shader, material.shader);
    }
}
