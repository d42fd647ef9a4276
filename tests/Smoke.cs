using Xunit;
public class Smoke { [Fact] public void Starts() { Play.Run(); Assert.Equal(1, Levels.Level); } }
