// Stand-in for the NaughtyAttributes inspector library: the one attribute the scripts use.
using System;

namespace NaughtyAttributes
{
    /// <summary>
    /// Groups the fields that follow under a titled section in the inspector. The stand-in has no
    /// inspector, so the title is not kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SectionAttribute : Attribute
    {
        public SectionAttribute(string title)
        {
        }
    }
}
