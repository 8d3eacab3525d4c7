/*
 * Holds one record of fourteen values, each set once by the constructor; the class only stores
 * them and never reads, checks or derives anything from them.
 */
using System;

namespace Draritix.Producer.Data
{
    public class ExplainPlan
    {
        /// <summary>
        /// Copies each argument straight to its property with no validation, so null numbers and
        /// null or empty strings pass through unchanged.
        /// </summary>
        public ExplainPlan(decimal? id, decimal? parentId, decimal? depth, string operation, string options, string owner, string name, string type, string optimizer, decimal? totalCost, decimal? cpuCost, decimal? ioCost, decimal? cardinality, decimal? bytes)
        {
            Id = id;
            ParentId = parentId;
            Depth = depth;
            Operation = operation;
            Options = options;
            Owner = owner;
            Name = name;
            Type = type;
            Optimizer = optimizer;
            TotalCost = totalCost;
            CpuCost = cpuCost;
            IoCost = ioCost;
            Cardinality = cardinality;
            Bytes = bytes;
        }

        /// <summary>
        /// Numeric values are nullable decimals, so callers must handle null rather than assume
        /// zero, and private setters stop code outside the class from changing them.
        /// </summary>
        public decimal? Id { get; private set; }
        public decimal? ParentId { get; private set; }
        public decimal? Depth { get; private set; }
        public string Operation  { get;  private set; }
        public string Options  { get; private set; }
        public string Owner  { get; private set; }
        public string Name  { get;  private set; }
        public string Type  { get;  private set; }
        public string Optimizer  { get; private set; }
        public decimal? TotalCost { get; private set; }
        public decimal? CpuCost { get; private set; }
        public decimal? IoCost { get; private set; }
        public decimal? Cardinality  { get; private set; }
        public decimal? Bytes  { get; private set; }
    }
}
