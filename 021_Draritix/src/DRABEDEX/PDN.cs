/*
 * Holds a single record of partition, topic, callback URL, identifier, optional creation time and
 * creator, the creator's full name and a description, with no logic beyond storing them. The
 * constructor assigns every value through its property, and each property reads and writes its own
 * backing field, so any value can be replaced after construction.
 */
using System;
using Newtonsoft.Json;
using System.Diagnostics;

namespace DRABEDEX
{
    [QVX(0)]
    [HVX(1)]
    internal class PDN
    {
        /// <summary>
        /// Hiding each backing field from the debugger leaves only the matching property visible,
        /// so each value appears once when inspecting an instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Partition;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Topic;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _CallbackUrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid _Id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid? _Creator;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _Created;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _CreatorFullName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Description;

        /// <summary>
        /// No argument is checked, so null strings are stored exactly as given.
        /// </summary>
        public PDN(string Partition, string Topic, string CallbackUrl, Guid Id, DateTime? Created, Guid? Creator, string CreatorFullName, string Description)
        {
            this.Partition = Partition;
            this.Topic = Topic;
            this.CallbackUrl = CallbackUrl;
            this.Id = Id;
            this.Created = Created;
            this.Creator = Creator;
            this.CreatorFullName = CreatorFullName;
            this.Description = Description;
        }

        internal string Partition { get => _Partition; set => _Partition = value; }

        internal string Topic { get => _Topic; set => _Topic = value; }

        internal string CallbackUrl { get => _CallbackUrl; set => _CallbackUrl = value; }

        internal Guid Id { get => _Id; set => _Id = value; }

        /// <summary>
        /// Creator and Created are nullable, so a record may lack either, while Id cannot be null.
        /// </summary>
        internal Guid? Creator { get => _Creator; set => _Creator = value; }

        internal DateTime? Created { get => _Created; set => _Created = value; }

        internal string CreatorFullName { get => _CreatorFullName; set => _CreatorFullName = value; }

        internal string Description { get => _Description; set => _Description = value; }
    }
}
