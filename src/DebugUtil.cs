public class DebugUtil {
  /// <summary>
  /// Reports a false expression through the engine's log as an error, with the message where given.
  /// </summary>
  public static void Assert(bool _expr) {
    Assert(_expr, null);
  }

  public static void Assert(bool _expr, string _msg) {
    if(!_expr) {
      UnityEngine.Debug.LogError(_msg == null ? "Assertion failed" : "Assertion failed: " + _msg);
    }
  }
};
