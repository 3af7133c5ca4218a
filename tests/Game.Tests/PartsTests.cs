/*
 * Tests standalone components one at a time: the PlayerPrefsX array and vector store, the
 * TextGradient mesh modifier, the post-processing MaterialFactory cache, the example wheel
 * controller and DelayCallItem. Each test builds its component directly on a new GameObject or
 * instance, drives it with host frames, key state or simulated time, and checks only what comes
 * out.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    public PartsTests()
    {
        // This gives every test a fresh prefs store and host.
        Play.reset();
    }

    [Fact]
    public void PlayerPrefsXStoresArraysAndVectorsAndGivesDefaults()
    {
        PlayerPrefsX.SetIntArray("i", 3, -4);
        PlayerPrefsX.SetFloatArray("f", 1.5f, -2.25f);
        PlayerPrefsX.SetBoolArray("b", true, false);
        // The strings hold a space and a pipe and must come back unchanged. The "t" key uses a
        // comma separator, and that separator has to be passed again when reading.
        PlayerPrefsX.SetStringArray("s", "a b", "c|d");
        PlayerPrefsX.SetStringArray("t", ',', "x", "y");
        PlayerPrefsX.SetVector3("v", new Vector3(1, 2.5f, -3));
        // The key exists, so the default value 0 and length 5 are ignored and the stored two items
        // come back.
        Assert.Equal(new[] { 3, -4 }, PlayerPrefsX.GetIntArray("i", 0, 5));
        Assert.Equal(new[] { 1.5f, -2.25f }, PlayerPrefsX.GetFloatArray("f"));
        Assert.Equal(new[] { true, false }, PlayerPrefsX.GetBoolArray("b"));
        Assert.Equal(new[] { "a b", "c|d" }, PlayerPrefsX.GetStringArray("s"));
        Assert.Equal(new[] { "x", "y" }, PlayerPrefsX.GetStringArray("t", ','));
        Assert.Equal(new Vector3(1, 2.5f, -3), PlayerPrefsX.GetVector3("v"));
        // An empty array is refused; missing keys give the defaults.
        Assert.False(PlayerPrefsX.SetIntArray("e"));
        Assert.False(PlayerPrefs.HasKey("e"));
        Assert.Empty(PlayerPrefsX.GetIntArray("e"));
        // For a missing key the default value is repeated to the given length (true twice, 0.5
        // once, "z" twice), and GetVector3 falls back to zero.
        Assert.Equal(new[] { true, true }, PlayerPrefsX.GetBoolArray("e", true, 2));
        Assert.Equal(new[] { 0.5f }, PlayerPrefsX.GetFloatArray("e", 0.5f, 1));
        Assert.Equal(new[] { "z", "z" }, PlayerPrefsX.GetStringArray("e", "z", 2));
        Assert.Equal(Vector3.zero, PlayerPrefsX.GetVector3("e"));
    }

    [Fact]
    public void TextGradientShadesVerticesFromBottomToTop()
    {
        TextGradient grad = new GameObject("Text").AddComponent<TextGradient>();
        VertexHelper vh = new VertexHelper();
        // The heights 5, 10 and 0 put the highest and lowest vertices in the middle and at the
        // end, not in first and last place.
        foreach (float y in new[] { 5f, 10f, 0f }) vh.AddVert(new UIVertex { position = new Vector3(0, y, 0) });
        // While disabled, ModifyMesh leaves colours alone, so vertex 1 keeps the zero alpha of a
        // default UIVertex.
        grad.enabled = false;
        grad.ModifyMesh(vh);
        UIVertex v = new UIVertex();
        vh.PopulateUIVertex(ref v, 1);
        Assert.Equal(0, v.color.a);
        grad.enabled = true;
        grad.ModifyMesh(vh);
        // These are the expected RGBA bytes for each vertex in the order added (y = 5, 10, 0),
        // compared exactly.
        byte[][] want = { new byte[] { 255, 191, 60, 255 }, new byte[] { 255, 199, 55, 255 }, new byte[] { 255, 184, 65, 255 } };
        for (int i = 0; i < 3; i++)
        {
            vh.PopulateUIVertex(ref v, i);
            Assert.Equal(want[i], new[] { v.color.r, v.color.g, v.color.b, v.color.a });
        }
    }

    [Fact]
    public void MaterialFactoryCachesOneMaterialPerShaderAndDisposesThem()
    {
        // Get can find only shader names the host knows; an unknown name throws ArgumentException.
        Host.shaders.Add("Hidden/Post FX/Bloom");
        MaterialFactory factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
        // Dispose destroys the cached material, so it compares equal to null, and empties the
        // cache, so the next Get builds a different material.
        factory.Dispose();
        Assert.True(bloom == null);
        Material again = factory.Get("Hidden/Post FX/Bloom");
        Assert.True(again != null && !ReferenceEquals(again, bloom));
    }

    [Fact]
    public void WheelSpinsWithTheArrowsAndClampsTheMotionAmount()
    {
        GameObject go = new GameObject("Wheel");
        Rigidbody body = go.AddComponent<Rigidbody>();
        ExampleWheelController wheel = go.AddComponent<ExampleWheelController>();
        wheel.acceleration = 60;
        wheel.motionVectorRenderer = go.AddComponent<MeshRenderer>();
        Material mat = wheel.motionVectorRenderer.material;
        int id = Shader.PropertyToID("_MotionAmount");
        Host.Frame();
        Assert.Equal(Vector3.zero, body.angularVelocity);
        Host.Key(KeyCode.UpArrow, true);
        Host.Frame(10);
        // After 10 frames with Up held, x is -10 and _MotionAmount is 0.1. By 200 frames the
        // velocity has stopped at -100 and the amount is capped at 0.25.
        Assert.Equal(-10, body.angularVelocity.x, 3);
        Assert.Equal(0.1f, mat.GetFloat(id), 4);
        Host.Frame(200);
        Assert.Equal(new Vector3(-100, 0, 0), body.angularVelocity);
        Assert.Equal(0.25f, mat.GetFloat(id));
        Host.Key(KeyCode.UpArrow, false);
        Host.Key(KeyCode.DownArrow, true);
        Host.Frame(150);
        // Holding Down for 150 frames takes x from -100 to 50 and drives the amount to its lower
        // cap of -0.25.
        Assert.Equal(50, body.angularVelocity.x, 3);
        Assert.Equal(-0.25f, mat.GetFloat(id));
    }

    [Fact]
    public void DelayCallItemIgnoresACallWhileOneIsPending()
    {
        DelayCallItem delay = new GameObject("Delay").AddComponent<DelayCallItem>();
        string calls = "";
        // "a" is pending for 0.5 s, so the call for "b" is dropped. Nothing has run at 0.4 s and
        // "a" has run by 0.6 s. After that, "c" with zero delay runs within two frames.
        delay.Call(() => calls += "a", 0.5f);
        delay.Call(() => calls += "b", 0.1f);
        Host.RunFor(0.4f);
        Assert.Equal("", calls);
        Host.RunFor(0.2f);
        delay.Call(() => calls += "c", 0);
        Host.Frame(2);
        Assert.Equal("ac", calls);
    }
}
