public class DebugUtil {
  /// <summary>
  /// Both Assert overloads have empty bodies, so calls never check or log anything.
  /// </summary>
  public static void Assert(bool _expr) {
  }

  public static void Assert(bool _expr, string _msg) {
  }
};
