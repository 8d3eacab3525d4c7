using System;
using System.Text;

using Draritix.Basics;



namespace Draritix.Data
{
    /// <summary>
    /// Tag classifying a partition within a domain.
    /// </summary>
    public class PartitionTag
    {


        /// <summary>
        /// Shorthand for a tag with only domain, code and visibility; all optional details are left
        /// null.
        /// </summary>
        public PartitionTag(GlobalState owner, ExecutionOptions executionOptions, string domainCode, string code, bool userVisible) :
            this(owner, executionOptions, domainCode, code, null, null, null, null, null, null, userVisible)
        {

        }


        public PartitionTag(
            GlobalState owner, ExecutionOptions executionOptions,
            string domainCode,
            string code,
            string? description, DateTime? created, string? creatorName, DateTime? modified, string? modifierName,
            int? sequenceNumber, bool userVisible)
        {
            // Domain and code are required because together they identify the tag and form its
            // labels.
            if (string.IsNullOrEmpty(domainCode))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenptg001", "Domain code missing.");
            }

            if (string.IsNullOrEmpty(code))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenptg002", "Code missing.");
            }

            DomainCode = domainCode;
            Code = code;
            Description = description;
            Created = created;
            CreatorName = creatorName;
            Modified = modified;
            ModifierName = modifierName;
            SequenceNumber = sequenceNumber;
            UserVisible = userVisible;
        }


        /// <summary>
        /// Indication this tag is visible for the end-user in user interfaces.
        /// </summary>
        public bool UserVisible { get; private set; }


        /// <summary>
        /// The domain code for this tag.
        /// </summary>
        public string DomainCode { get; private set; }


        /// <summary>
        /// The code uniquely identifying the partition tag within the domain.
        /// </summary>
        public string Code { get; private set; }


        /// <summary>
        /// Descriptive user text, optional.
        /// </summary>
        public string? Description { get; private set; }


        /// <summary>
        /// The timestamp the tag was created.
        /// </summary>
        public DateTime? Created { get; private set; }


        /// <summary>
        /// The creator of this tag, optional.
        /// </summary>
        public string? CreatorName { get; private set; }


        /// <summary>
        /// The timestamp the tag was modified, optional.
        /// </summary>
        public DateTime? Modified { get; private set; }


        /// <summary>
        /// The modifier of this tag, optional.
        /// </summary>
        public string? ModifierName { get; private set; }


        /// <summary>
        /// Sequence number for tags, optional. Just reflect the order for views, not a sequence of high importance.
        /// </summary>
        public int? SequenceNumber { get; private set; }


        public string? GetLabel(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The separators only appear between non-empty parts, so missing parts leave no stray
            // separators.
            StringBuilder sysNaam = new StringBuilder(64);

            // For example domain "D", code "C" and description "Desc" give "D C - Desc".
            sysNaam
                .AppendSeparated(DomainCode, " ")
                .AppendSeparated(Code, " ")
                .AppendSeparated(Description, " - ");// Description soms gelijk aan code.

            // The label is interned only optionally, so callers must not depend on reference
            // equality.
            return sysNaam.ToString().StringInternOptional(false);
        }



        /// <summary>
        /// Same as GetLabel but without the domain, for lists that are already grouped by domain.
        /// </summary>
        public string? GetLabelWithinDomain(GlobalState owner, ExecutionOptions executionOptions)
        {
            StringBuilder sysNaam = new StringBuilder(64);

            sysNaam
                .AppendSeparated(Code, " ")
                .AppendSeparated(Description, " - ");// Description soms gelijk aan code.

            return sysNaam.ToString().StringInternOptional(false);
        }



        /// <summary>
        /// Return a duplicate of this partition tag.
        /// </summary>
        public PartitionTag Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The short constructor validates domain and code again; the remaining values are
            // copied in afterwards through the private setters.
            return new PartitionTag(owner, executionOptions, DomainCode, Code, UserVisible)
            {
                Description = Description,
                Created = Created,
                CreatorName = CreatorName,
                Modified = Modified,
                ModifierName = ModifierName,
                SequenceNumber = SequenceNumber
            };
        }
    }
}
