/*
 * Pairs a starting register with a run of string values; RegisterValueBlockList is a plain List of
 * such blocks and adds no ordering or overlap checks.
 */
using System.Collections.Generic;
using System.Linq;

namespace EasyDrive.Gen2Service.Operations
{
    public class RegisterValueBlock
    {
        public int StartRegister { get; set; }

        public List<string> RegisterValues { get; set; }

        public RegisterValueBlock(int startRegister, IEnumerable<string> values)
        {
            StartRegister = startRegister;
            // ToList copies the sequence at this point, so later changes to values do not reach
            // the block, and a null values argument throws.
            RegisterValues = values.ToList();
        }

        public RegisterValueBlock() { }
    }

    public class RegisterValueBlockList : List<RegisterValueBlock>
    {
        public RegisterValueBlockList()
        {
            
        }
    }
}
