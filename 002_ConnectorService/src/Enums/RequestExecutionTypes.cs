/*
 * Two ways a request can run: immediately or through a workflow.
 */
namespace ConnectorService.Enums
{
  public enum RequestExecutionTypes
  {
    Immediate, 
    ThroughWorkflow,
  }
}
