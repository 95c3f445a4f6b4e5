/*
 * Decodes the IL of one method body into the instruction classes of ILInstruction.cs. The opcode
 * of each instruction is looked up in tables built once from System.Reflection.Emit.OpCodes, one
 * for single-byte opcodes and one for those behind the 0xFE prefix; the opcode's OperandType then
 * says how many operand bytes follow and which instruction class carries them. A method without a
 * body, such as an abstract, extern or interface method, yields no instruction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace NorviRo.DotNet.IL
{
    class ILReader : IEnumerable<ILInstruction>
    {
        /// <summary>
        /// These are lookup tables indexed by the opcode's last byte: one for single-byte opcodes,
        /// and one for the byte that follows the 0xFE prefix.
        /// </summary>
        static OpCode[] m_OneByteOpCodes = new OpCode[0x100];
        static OpCode[] m_TwoByteOpCodes = new OpCode[0x100];

        static ILReader()
        {
            // This reads every public static field of OpCodes, each of which is an OpCode value.
            foreach (FieldInfo fi in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                OpCode opcode = (OpCode)fi.GetValue(null);
                // A two-byte opcode's Value holds both bytes, so masking keeps the second one. For
                // example, ceq (0xFE 0x01) is stored at index 0x01 of the two-byte table.
                if (opcode.Size == 1)
                    m_OneByteOpCodes[opcode.Value & 0xff] = opcode;
                else
                    m_TwoByteOpCodes[opcode.Value & 0xff] = opcode;
            }
        }

        /// <summary>
        /// This is the method being decoded. It is passed to every instruction, together with that
        /// instruction's offset.
        /// </summary>
        MethodBase m_MethodBase;

        public ILReader(MethodBase p_Mb)
        {
            m_MethodBase = p_Mb;
        }

        /// <summary>
        /// This is an iterator, so the body is fetched and decoded lazily, and afresh on each
        /// enumeration; instructions are produced in IL order.
        /// </summary>
        public IEnumerator<ILInstruction> GetEnumerator()
        {
            MethodBody body = m_MethodBase.GetMethodBody();
            if (body == null) yield break;

            byte[] il = body.GetILAsByteArray();
            int position = 0;
            while (position < il.Length)
            {
                // The offset of the opcode's first byte is kept before the position moves past the
                // opcode and its operand.
                int offset = position;
                OpCode opcode = (il[position] == 0xFE) ? m_TwoByteOpCodes[il[position + 1]] : m_OneByteOpCodes[il[position]];
                // Position now points at the first operand byte. Each case below must advance it
                // by exactly the operand size, or the next opcode is read from the wrong byte.
                position += opcode.Size;

                switch (opcode.OperandType)
                {
                    case OperandType.InlineNone:
                        yield return new ILInlineNone(m_MethodBase, offset, opcode);
                        break;
                    case OperandType.ShortInlineBrTarget:
                        // The branch operand is a signed delta; by ECMA-335 it counts from the
                        // start of the next instruction. It is passed on as read.
                        yield return new ILShortInlineBrTarget(m_MethodBase, offset, opcode, (SByte)il[position]);
                        position += 1;
                        break;
                    case OperandType.InlineBrTarget:
                        yield return new ILInlineBrTarget(m_MethodBase, offset, opcode, BitConverter.ToInt32(il, position));
                        position += 4;
                        break;
                    case OperandType.InlineSwitch:
                        // The switch operand is a count followed by that many 4-byte deltas, so it
                        // takes 4 + 4n bytes; for example, three targets take 16 bytes. The loop
                        // advances the position once for each delta.
                        Int32[] deltas = new Int32[BitConverter.ToInt32(il, position)];
                        position += 4;
                        for (int i = 0; i < deltas.Length; i++, position += 4)
                            deltas[i] = BitConverter.ToInt32(il, position);
                        yield return new ILInlineSwitch(m_MethodBase, offset, opcode, deltas);
                        break;
                    case OperandType.InlineMethod:
                        yield return new ILInlineMethod(m_MethodBase, offset, opcode, BitConverter.ToInt32(il, position));
                        position += 4;
                        break;
                    case OperandType.InlineField:
                        yield return new ILField(m_MethodBase, offset, opcode, BitConverter.ToInt32(il, position));
                        position += 4;
                        break;
                    case OperandType.InlineType:
                        yield return new ILType(m_MethodBase, offset, opcode, BitConverter.ToInt32(il, position));
                        position += 4;
                        break;
                    case OperandType.InlineTok:
                    case OperandType.InlineSig:
                    case OperandType.InlineString:
                        // Tokens, signatures and string references are all 4-byte metadata tokens
                        // and share one instruction class.
                        yield return new ILMetaDataToken(m_MethodBase, offset, opcode, BitConverter.ToInt32(il, position));
                        position += 4;
                        break;
                    case OperandType.ShortInlineVar:
                        // A short variable index is an unsigned byte, unlike the signed short
                        // constant below.
                        yield return new ILVar(m_MethodBase, offset, opcode, il[position]);
                        position += 1;
                        break;
                    case OperandType.InlineVar:
                        // A long variable index is a 2-byte unsigned value.
                        yield return new ILVar(m_MethodBase, offset, opcode, BitConverter.ToUInt16(il, position));
                        position += 2;
                        break;
                    case OperandType.ShortInlineI:
                        // The short constant is cast to SByte so that a byte of 0xFF gives -1
                        // instead of 255.
                        yield return new ILConstant(m_MethodBase, offset, opcode, (SByte)il[position]);
                        position += 1;
                        break;
                    case OperandType.InlineI:
                        yield return new ILConstant(m_MethodBase, offset, opcode, BitConverter.ToInt32(il, position));
                        position += 4;
                        break;
                    case OperandType.ShortInlineR:
                        // Float constants take 4 bytes, while long and double constants below take
                        // 8.
                        yield return new ILConstant(m_MethodBase, offset, opcode, BitConverter.ToSingle(il, position));
                        position += 4;
                        break;
                    case OperandType.InlineI8:
                        yield return new ILConstant(m_MethodBase, offset, opcode, BitConverter.ToInt64(il, position));
                        position += 8;
                        break;
                    case OperandType.InlineR:
                        yield return new ILConstant(m_MethodBase, offset, opcode, BitConverter.ToDouble(il, position));
                        position += 8;
                        break;
                    default:
                        // Any operand type not listed above ends the enumeration with an exception
                        // that names the operand type and the offset.
                        throw new BadImageFormatException(String.Format("Unknown operand type {0} at IL offset {1}", opcode.OperandType, offset));
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator forwards to the generic one, so both decode the same way.
            return GetEnumerator();
        }
    }
}
