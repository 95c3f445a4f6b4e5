/*
 * Classes that model single decoded IL instructions. The base class holds the method the
 * instruction belongs to, its byte offset and its opcode. Each subclass adds the operand that its
 * opcode carries: a branch delta, a metadata token or a table of switch deltas. The metadata-token
 * subclasses share one stored token and differ only in type, so callers can tell field, method,
 * type and variable operands apart by type tests.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace NorviRo.DotNet
{
    /// <summary>
    /// Shared fields of every instruction; subclasses pass all three values up through this
    /// constructor.
    /// </summary>
    class ILInstruction
    {
        public MethodBase m_MethodBase;
        /// <summary>
        /// Byte position of the instruction within the method body's IL.
        /// </summary>
        public Int32 m_Offset;
        public OpCode m_Opcode;

        public ILInstruction(MethodBase p_Mb, Int32 p_Offset, OpCode p_Opcode)
        {
            m_MethodBase = p_Mb;
            m_Offset = p_Offset;
            m_Opcode = p_Opcode;
        }
    }

    class ILInlineNone : ILInstruction
    {
        public ILInlineNone(MethodBase p_Mb, Int32 p_Offset, OpCode p_Opcode) : 
            base(p_Mb, p_Offset, p_Opcode) { }
    }
    /// <summary>
    /// Branch with a four-byte operand, kept as given in m_Delta.
    /// </summary>
    class ILInlineBrTarget : ILInstruction
    {
        public Int32 m_Delta;

        public ILInlineBrTarget(MethodBase p_Mb, Int32 p_Offset, OpCode p_Opcode, Int32 p_Delta) :
            base(p_Mb, p_Offset, p_Opcode) { m_Delta = p_Delta; }
    }
    /// <summary>
    /// Branch with a one-byte signed operand, so the stored delta lies between -128 and 127.
    /// </summary>
    class ILShortInlineBrTarget : ILInstruction
    {
        public SByte m_ShortDelta;
        public ILShortInlineBrTarget(MethodBase p_Mb, Int32 p_Offset,
            OpCode p_Opcode, SByte p_ShortDelta) : base(p_Mb, p_Offset, p_Opcode)
        {
            m_ShortDelta = p_ShortDelta;
        }
    }
    class ILConstant : ILInstruction
    {
        public ILConstant(MethodBase p_Mb, Int32 p_Offset,
            OpCode p_Opcode, Object p_Value):
            base(p_Mb, p_Offset, p_Opcode) { }
    }
    #region Meta-data tokens
    /// <summary>
    /// Operand is a metadata token, stored as a raw Int32 for the subclasses to share.
    /// </summary>
    class ILMetaDataToken : ILInstruction
    {
        public Int32 m_Token;
        public ILMetaDataToken(MethodBase p_Mb, Int32 p_Offset,
            OpCode p_Opcode, Int32 p_Token)
            : base(p_Mb, p_Offset, p_Opcode)
        {
            m_Token = p_Token;
        }
    }
    class ILField : ILMetaDataToken
    {
        public ILField(MethodBase p_Mb, Int32 p_Offset,
            OpCode p_Opcode, Int32 p_Token) :
            base(p_Mb, p_Offset, p_Opcode, p_Token)
        { }
    }
    /// <summary>
    /// The UInt16 operand is widened to Int32 when passed to the base constructor, so m_Token holds
    /// values 0 to 65535.
    /// </summary>
    class ILVar : ILMetaDataToken
    {
        public ILVar(MethodBase p_Mb, Int32 p_Offset,
            OpCode p_Opcode, UInt16 p_Token) :
            base(p_Mb, p_Offset, p_Opcode, p_Token)
        { }
    }
    class ILInlineMethod : ILMetaDataToken
    {
        public ILInlineMethod(MethodBase p_Mb, Int32 p_Offset,
            OpCode p_Opcode, Int32 p_Token) :
            base(p_Mb, p_Offset, p_Opcode, p_Token)
        { }
    }
    class ILType : ILMetaDataToken
    {
        public ILType(MethodBase p_Mb, Int32 p_Offset,
            OpCode p_Opcode, Int32 p_Token) :
            base(p_Mb, p_Offset, p_Opcode, p_Token)
        { }
    }
    #endregion
    /// <summary>
    /// One delta per switch case, in operand order.
    /// </summary>
    class ILInlineSwitch : ILInstruction
    {
        public Int32[] m_Deltas;
        public ILInlineSwitch(MethodBase p_Mb, Int32 p_Offset,
            OpCode p_Opcode, Int32[] p_Deltas) :
            base(p_Mb, p_Offset, p_Opcode)
        { m_Deltas = p_Deltas; }
    }
}
