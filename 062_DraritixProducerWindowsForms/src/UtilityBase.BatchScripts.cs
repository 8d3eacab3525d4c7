using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  public abstract partial class UtilityBase
  {
    /// <summary>
    /// Writes the Data Hub batch script of the configuration as a Windows command script (cmd) to the file, as the Query
    /// Tool's "create Data Hub batch script" asks; 006's batch script generator makes the text.
    /// </summary>
    public void CreateBatchScriptCommandCom(GlobalState owner, ExecutionOptions executionOptions, BatchScriptConfiguration configuration, string filePath)
    {
      configuration.OutputFormat = BatchScriptOutputFormat.CommandCom;

      BatchScriptGenerator.WriteScript(owner, executionOptions, filePath, BatchScriptGenerator.GetScriptText(owner, executionOptions, configuration));
    }

    /// <summary>
    /// Writes the Data Hub batch script of the configuration as a Korn shell script to the file.
    /// </summary>
    public void CreateBatchScriptKsh(GlobalState owner, ExecutionOptions executionOptions, BatchScriptConfiguration configuration, string filePath)
    {
      configuration.OutputFormat = BatchScriptOutputFormat.Ksh;

      BatchScriptGenerator.WriteScript(owner, executionOptions, filePath, BatchScriptGenerator.GetScriptText(owner, executionOptions, configuration));
    }
  }
}
