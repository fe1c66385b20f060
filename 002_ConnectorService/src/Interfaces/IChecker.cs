/*
 * Contract for a check that takes no input and returns nothing.
 */
namespace ConnectorService.Interfaces
{
  /// <summary>
  /// Check supporting library files (dlls)
  /// </summary>
  public interface IChecker
  {
    void Check();
  }
}
