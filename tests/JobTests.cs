// One test for each job of jobs.md, named by its id, through the scenes the host builds.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	[Fact]
	public void H2_PlayLoadsTheGameScene()
	{
		Host.Start();
		Host.Command("tap Canvas/PlayButton");
		Engine.Step();
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
	}
}
