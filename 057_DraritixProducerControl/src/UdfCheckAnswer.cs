/*
 * Holds the outcome of a check as a success flag, category and text. The second constructor copies
 * those three from another answer and adds an Excel text, which cannot change afterwards;
 * ExcelError is set separately.
 */
using System.Runtime.InteropServices;

namespace Draritix.Producer.Control
{
    public class UdfCheckAnswer
    {
        public UdfCheckAnswer(bool isSuccess, string category, string text)
        {
            this.IsSuccess = isSuccess;
            this.Category = category;
            this.Text = text;
        }

        public UdfCheckAnswer(UdfCheckAnswer answer, string excelText)
            : this(answer.IsSuccess, answer.Category, answer.Text)
        {
            this.ExcelText = excelText;
        }

        public bool IsSuccess { get; set; }
        public string Category { get; set; }
        public string Text { get; set; }

        public ErrorWrapper ExcelError { get; set; }

        public string ExcelText { get; }
    }
}
