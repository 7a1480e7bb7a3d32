/*
 * Checks that the Bootloader scene is active right after start, and that a single frame replaces
 * it with the Splashscreen at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class StartTests
{
    [Fact]
    public void BootloaderLoadsTheSplashscreenAfterItsFirstFrame()
    {
        TestGame.Start();
        Assert.Equal("Bootloader", SceneManager.GetActiveScene().name);

        Engine.Frame();

        Assert.Equal("Splashscreen", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
