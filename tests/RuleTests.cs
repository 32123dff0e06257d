/*
 * Checks single components outside a Scene: the mesh ScalableSprite builds, SpeedMaster's limits
 * and what DebugUtil.Assert writes to standard error. Tests in the assembly run one at a time. The
 * world, time and input are static, so an Engine.Reset or a Scene in one test would clear what
 * another is using.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests {
  static string Points(IEnumerable<(float, float)> points) => string.Join(" ", points.Select(p => FormattableString.Invariant($"{p.Item1},{p.Item2}")));

  /// <summary>
  /// Builds a 4 by 3 sprite with left, right and top borders of 8, 4 and 4 and the bottom left
  /// unset, then calls UpdateMesh directly without running a frame.
  /// </summary>
  static Mesh Stretch(Texture texture) {
    Engine.Reset();
    var g = new GameObject("Sprite");
    g.AddComponent<MeshFilter>();
    g.AddComponent<MeshCollider>();
    g.AddComponent<Renderer>().sharedMaterial = new Material { mainTexture = texture };
    var s = g.AddComponent<ScalableSprite>();
    s.m_width = 4;
    s.m_height = 3;
    s.m_leftBorder = 8;
    s.m_rightBorder = 4;
    s.m_topBorder = 4;
    s.UpdateMesh();
    return g.GetComponent<MeshFilter>().sharedMesh;
  }

  [Fact]
  public void ScalableSpriteKeepsBordersAndInsetsUvsByTextureSize() {
    const string verts = "-2,-3 -2,2 3,2 3,-3 -4,-3 -4,-3 -4,2 -4,3 -2,3 3,3 4,3 4,2 4,-3 4,-3 3,-3 -2,-3";
    var textured = Stretch(new Texture(64, 32));
    Assert.Equal(verts, Points(textured.vertices.Select(v => (v.x, v.z))));
    // With a 64 by 32 texture, each UV is inset by border over size: 8/64 = 0.125, 1 - 4/64 =
    // 0.9375 and 1 - 4/32 = 0.875.
    Assert.Equal("0.125,0 0.125,0.875 0.9375,0.875 0.9375,0 0,0 0,0 0,0.875 0,1 0.125,1 0.9375,1 1,1 1,0.875 1,0 1,0 0.9375,0 0.125,0",
      Points(textured.uv.Select(u => (u.x, u.y))));
    var plain = Stretch(null);
    Assert.Equal(verts, Points(plain.vertices.Select(v => (v.x, v.z))));
    Assert.Equal("0.25,0.25 0.25,0.75 0.75,0.75 0.75,0.25 0,0 0,0.25 0,0.75 0,1 0.25,1 0.75,1 1,1 1,0.75 1,0.25 1,0 0.75,0 0.25,0",
      Points(plain.uv.Select(u => (u.x, u.y))));
  }

  [Fact]
  public void SpeedIsHeldWithinMinAndMax() {
    var speed = new GameObject("SpeedMaster").AddComponent<SpeedMaster>();
    for (int i = 0; i < 6; i++) speed.increaseSpeed();
    Assert.Equal(2.0f, speed.currentSpeed);
    for (int i = 0; i < 21; i++) speed.decreaseSpeed();
    Assert.Equal(-2.0f, speed.currentSpeed);
  }

  [Fact]
  public void AssertReportsOnlyAFalseExpression() {
    var log = new StringWriter();
    var stderr = Console.Error;
    Console.SetError(log);
    DebugUtil.Assert(true, "fine");
    DebugUtil.Assert(false, "one is not more than two");
    DebugUtil.Assert(false);
    Console.SetError(stderr);
    // Dropping carriage returns lets the newline check hold on any platform.
    Assert.Equal("Assertion failed: one is not more than two\nAssertion failed\n", log.ToString().Replace("\r", ""));
  }
}
