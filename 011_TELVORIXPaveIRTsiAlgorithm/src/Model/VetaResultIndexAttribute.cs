/*
 * Marks a property with a numeric index and an optional alternate index. Only one is allowed per
 * property, and the one-argument form leaves AlternateIndex at 0.
 */
using System;

namespace TELVORIX.PaveIR.TsiAlgorithm.Model
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    class VetaResultIndexAttribute : Attribute
    {
        public uint Index { get; private set; }

        public uint AlternateIndex { get; private set; }

        public VetaResultIndexAttribute(uint index)
        {
            Index = index;
        }

        public VetaResultIndexAttribute(uint index, uint alternate)
        {
            Index = index;
            AlternateIndex = alternate;
        }
    }
}
