/*
 * Base for schematic blocks that compile to a fixed-size run of CODE words. InstructionInit reads
 * pins and user properties from the block's XML, and Locate then reserves _blockSize words.
 * Subclasses build their GenerateBin output from pin addresses found by name in the DATA space.
 * GenerateBin must return exactly _blockSize words, because parents size their buffers from
 * GetBinSize.
 */
using System.Collections.Generic;
using System.Xml;
using VELLATEC.HelperClasses;

namespace VELLATEC.VELLATECMr731 
{
	class BlockInstruction : InstructionsBase
	{
		protected SchematicSystem _schematicBSBGL;
		protected int _blockSize;

		protected Dictionary<int, PinData>  inputs = new Dictionary<int, PinData>();
		protected Dictionary<int, PinData>  outputs = new Dictionary<int, PinData>();
        protected Dictionary<string, string> _userData = new Dictionary<string, string>();

        public BlockInstruction(string sName, SchematicSystem schem) : base(sName)
		{            
			_blockSize = 0;
			_schematicBSBGL = schem;
		}

		public override void Locate(ref MemManager mm)
		{
			_memObject = mm.Allocate(MEMTYPE.CODE, _blockSize, _segmentName + "_" + name);
		}

		public virtual void InstructionInit(XmlNode blockNode)
		{
			// PinListNodes
			XmlNodeList pinListNodes = blockNode.SelectNodes("PinData");
			foreach (XmlNode pinListNode in pinListNodes)
			{
				XmlNodeList pinNodes = pinListNode.SelectNodes("Pin");
				foreach (XmlNode pinNode in pinNodes)
				{
					// Attributes are read by position: 0 is the pin name, 1 the integer key, 2 the
					// side, 3 the option. A side of "left" makes an input and anything else an
					// output. A repeated key throws from Dictionary.Add.
					if (pinNode.Attributes[2].Value == "left")
					{
						inputs.Add(System.Convert.ToInt32(pinNode.Attributes[1].Value),
							new PinData(pinNode.Attributes[0].Value, pinNode.Attributes[3].Value));
					}
					else
					{
                        outputs.Add(System.Convert.ToInt32(pinNode.Attributes[1].Value),
							new PinData(pinNode.Attributes[0].Value, pinNode.Attributes[3].Value));
                    }
                }
            }
            
            //UserDataNodes
            XmlNodeList userDataNodes = blockNode.SelectNodes("UserData");

            foreach (XmlNode userDataNode in userDataNodes)
            {
                XmlNodeList userPropNodes = userDataNode.SelectNodes("Prop");
                foreach (XmlNode userProp in userPropNodes)
                {
                    // Attribute 0 is the key and attribute 1 the value. Values stay strings and
                    // are converted where they are used, and a repeated key throws.
                    _userData.Add(userProp.Attributes[0].Value, userProp.Attributes[1].Value);
                }
            }
		}

		protected ushort GetAddress(MemManager mm, PinData pinData)
		{
			// A pin resolves to the variable of the same name in this segment. If there is none,
			// 0xFFFF is returned, and OR-ing 0x8000 onto it leaves it unchanged.
			MemObject mo = mm.FindObject(_segmentName + "_" + pinData._name);
			return (ushort)((null == mo) ? 0xffff : mo.Addr);
		}
        public override int GetBinSize()
        {
            // Returns the size captured at Locate, so it is only valid afterwards and does not
            // follow later changes to _blockSize.
            return _memObject.Size;
        }
	}
}
