/*
 * Holds the situation and resource values as two 16-bit fields at layout positions 0 and 1. Each
 * is exposed through a property whose BindingProperty index matches its field's Layout index.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using System;

namespace SYREDOR.MR7.Measuring.Structures
{
    /// <summary>
    /// База РПН
    /// </summary>
    public class RPNDataBaseStruct : StructBase
    {
        [Layout(0)] private UInt16 _situation;
        [Layout(1)] private UInt16 _resource;

        [BindingProperty(0)]
        public UInt16 Situation
        {
            get => this._situation;
            set => this._situation = value;
        }

        [BindingProperty(1)]
        public UInt16 Resource
        {
            get => this._resource;
            set => this._resource = value;
        }
    }
}
