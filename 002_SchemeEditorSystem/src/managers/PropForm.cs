/*
 * Base dialog for block properties. Both open methods store the descriptor in PropFormDescriptor
 * and show the form modally. Open also returns okClicked, which only derived forms can set.
 */
using System.Windows.Forms;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.ResourceLibs.PropForms;

namespace SchemeEditorSystem.managers
{
    public class PropForm : Form
    {
        protected BlockDesc PropFormDescriptor;
        protected bool okClicked;

        /// <summary>
        /// Открывает окно свойств для элемента 
        /// </summary>
        public virtual void OpenWithDesc(BlockDesc inpPropFormDescriptor)
        {
            PropFormDescriptor = inpPropFormDescriptor;
            ShowDialog();
        }

        /// <summary>
        /// Открывается для SpecBlocks, true если нажали Ok
        /// </summary>       
        public bool Open(BlockDesc inpPropFormDescriptor)
        {
            PropFormDescriptor = inpPropFormDescriptor;
            // ShowDialog blocks until the form closes, so okClicked is read after the user has
            // finished.
            ShowDialog();
            return okClicked;
        }

        public void SetPropDesc(BlockDesc desc)
        {
            PropFormDescriptor = desc;
        }

        public PropForm(){}
    }
}
