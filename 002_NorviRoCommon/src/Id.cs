/*
 * Id values are the keys that match nodes across units, both in the hierarchy merge and in
 * reference resolution, so Equals and GetHashCode decide which nodes count as the same element.
 */
using System;
using System.Xml.Serialization;

namespace NorviRo.Common
{
    /// <summary>
    /// Id's are globally unique identifiers for all elements in the dataset.
    /// Equality and hashing are based on the namespace, type and member names,
    /// and ToString returns a readable form of the id.
    /// </summary>
    [Serializable]
    public class Id
    {
        public string Namespace;
        public string Type;
        public string Member;
        public string ParameterTypes;
        
        public int? ParameterCount { get; set; }
        public bool ShouldSerializeParameterCount() { return ParameterCount != null; }

        /// <summary>
        /// Leaves out parameter data, so overloads share a hash and only Equals tells them apart.
        /// XOR cancels equal strings: Namespace "A" with Type "A" leaves just the Member hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;

            if (Namespace != null) hashcode ^= Namespace.GetHashCode();
            if (Type != null) hashcode ^= Type.GetHashCode();
            if (Member != null) hashcode ^= Member.GetHashCode();

            return hashcode;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var id = (Id)obj;

            bool result = true;

            result &= this.Type == id.Type;
            result &= this.Namespace == id.Namespace;
            result &= this.Member == id.Member;

            // Compares parameter types only when both sides have them, otherwise counts only when
            // both have counts; an id with count 2 equals one that has no count.
            if (this.ParameterTypes != null && id.ParameterTypes != null) result &= (this.ParameterTypes == id.ParameterTypes);
            else if (this.ParameterCount != null && id.ParameterCount != null) result &= (this.ParameterCount == id.ParameterCount);

            return result;
        }

        public override string ToString()
        {
            // Namespace "N", Type "T", Member "M" and count 2 give "tostr:N.T.M(2)";
            // ParameterTypes never appear in the result.
            string _id = "tostr:";

            if (Namespace != null) _id += Namespace.ToString();
            if (Type != null) _id += "." + Type.ToString();
            if (Member != null) _id += "." + Member.ToString();

            if (ParameterCount != null ) _id += "(" + ParameterCount.ToString() + ")";

            return _id;
        }
    }
}
