using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

public class PatchError
{
    public IEntity      entity;
    public string       patchtext;
    public string       errortext;
    public ErrorType    errorType;
    public IFactory factory;
    public string index;

    public enum ErrorType
    {
        EntityAlreadyExists,
        EntityNotFound,
        FieldDifferenceTooHigh,
        FieldPatternNotFound,
        FieldNotEmpty
    }


    public PatchError(IEntity entity, IFactory factory, string patchtext, string errortext)
    {
        this.entity = entity;
        this.factory = factory;
        this.patchtext = patchtext;
        this.errortext = errortext;
    }

    public PatchError(string identityString, ErrorType errorType)
    {
        index = identityString;
        this.errorType = errorType;
        errortext = errorType.ToString();

        System.Text.StringBuilder errtxt = new System.Text.StringBuilder();
        switch (errorType)
        {
            case ErrorType.EntityAlreadyExists:
                errtxt.AppendLine("Entity already exists with the given identifier.");
                errtxt.AppendLine("identifier:" + System.Environment.NewLine + identityString);
                break;
            default:
                break;
        }

        patchtext = errtxt.ToString();
    }

    public PatchError(IEntity entity, ErrorType errorType, string text1, string text2, string
         prepatchValue)
    {
        this.entity = entity;
        this.errorType = errorType;
        errortext = errorType.ToString();

        System.Text.StringBuilder errtxt = new System.Text.StringBuilder();
        switch (errorType)
        {
            case ErrorType.FieldDifferenceTooHigh:
                errtxt.AppendLine("Difference between expected text and found text was too big.");
                errtxt.AppendLine("Expected:" + System.Environment.NewLine + text1);
                errtxt.AppendLine("Found:" + System.Environment.NewLine + text2);
                errtxt.AppendLine("Full text:" + System.Environment.NewLine + prepatchValue);
                break;
            default:
                break;
        }

        patchtext = errtxt.ToString();
    }

    public PatchError(IEntity entity, ErrorType errorType, string text1, string prepatchValue)
    {
        this.entity = entity;
        this.errorType = errorType;
        errortext = errorType.ToString();

        System.Text.StringBuilder errtxt = new System.Text.StringBuilder();
        switch (errorType)
        {
            case ErrorType.FieldPatternNotFound:
                errtxt.AppendLine("Could not find the pattern inside of the text:");
                errtxt.AppendLine("Pattern" + System.Environment.NewLine + text1);
                errtxt.AppendLine("Text:" + System.Environment.NewLine + prepatchValue);
                break;
            case ErrorType.FieldNotEmpty:
                errtxt.Append("Expected an empty value in the field:" + text1 + System.Environment.NewLine +
                           "But value contained the following value:" + System.Environment.NewLine);
                errtxt.Append(prepatchValue);
                break;
            default:
                break;
        }

        patchtext = errtxt.ToString();
    }

    public void SetIndex(string index)
    {
        this.index = index;
    }
}
