/*
 * Holds early compatibility exceptions as a list; Add wraps a raw exception with its fatal flag.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Basics

{
    public sealed class EarlyCompatibilityExceptions : List<EarlyCompatibilityException>
    {
        public void Add(Exception ex, bool fatal)
        {
            Add(new EarlyCompatibilityException(ex, fatal));
        }
    };
}
