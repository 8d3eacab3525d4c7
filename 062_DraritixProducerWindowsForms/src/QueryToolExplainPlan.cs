/*
 * Hosts the explain-plan control inside a tool strip container and keeps the query tool document
 * passed to Initialize. SetExplainPlanDataSource hands XML plan text straight to that control.
 */
namespace Draritix.Producer.Windows.Forms
{
    public partial class QueryToolExplainPlan : AdvancedControl, DrabeDexExplainPlanHelper
    {
        private QueryToolDocumentViewModel document;

        public QueryToolExplainPlan()
        {
            InitializeComponent();
        }

        public QueryToolDocumentViewModel Document 
        { 
            get => document;

            set => document = value;
        }

        /// <summary>
        /// Under the Windows Forms ShouldSerialize naming rule, returning false keeps the designer
        /// from writing Document into generated code.
        /// </summary>
        public bool ShouldSerializeDocument()
        {
            return false;
        }

        public void Initialize(QueryToolDocumentViewModel document)
        {
            Document = document;
        }

        private void SetExplainPlanDataSource(string xmlPlan)
        {
            explainPlan.SetDataSource(xmlPlan);
        }
    }
}
