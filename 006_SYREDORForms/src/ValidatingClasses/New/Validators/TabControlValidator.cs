/*
 * Presents the IValidator interface for a tab-control editor of a StructBase type, yet every
 * member throws NotSupportedException, so any Get, Set, Reset, Check or CheckStruct call fails at
 * run time.
 */
namespace SYREDOR.Forms.ValidatingClasses.New.Validators
{
    using System;
    using System.Windows.Forms;
    using Devices.Structures;

    public class TabControlValidator<T> : IValidator where T : StructBase
    {
        #region [Private fields]

        private T _currenStruct;
        #endregion [Private fields]

        #region [Ctor's]

        public TabControlValidator(TabControl tabControl, int rows, ToolTip toolTip, params IDataInfo[] columnInfos)
        {
            
        }
        #endregion [Ctor's]

        /// <summary>
        /// Placed inside a StructUnion, these throws are caught by its try blocks and logged there
        /// rather than reaching that union's caller.
        /// </summary>
        public object Get()
        {
            throw new NotSupportedException();
        }

        public void Set(object data)
        {
            throw new NotSupportedException();
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public bool Check(out string message, bool write)
        {
            throw new NotSupportedException();
        }

        public bool CheckStruct(object data, bool write, bool visible)
        {
            throw new NotSupportedException();
        }
    }
}
