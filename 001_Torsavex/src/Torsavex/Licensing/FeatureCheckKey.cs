using System;


namespace Torsavex.Licensing
{
    /// <summary>
    /// Identifies a feature or field check made by a protected application.
    /// </summary>
    partial struct FeatureCheckKey : IEquatable<FeatureCheckKey>
    {
        
        #region Properties


        /// <summary>
        /// The name of the item being checked.
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// The namespace.type.memberName of the caller.
        /// </summary>
        public readonly string Member;



        #endregion


        #region ctor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="name">The name of the item being checked.</param>
        /// <param name="member">The namespace.type.memberName of the caller.
        /// </param>
        /// <exception cref="ArgumentNullException">Thrown if either argument
        /// is null.</exception>
        public FeatureCheckKey(string name, 
            string member)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (member == null)
                throw new ArgumentNullException(nameof(member));

            // Store the arguments.
            this.Name = name;
            this.Member = member;
        }

        public bool Equals(FeatureCheckKey other)
        {
            return string.Equals(this.Name, other.Name) && string.Equals(this.Member, other.Member);
        }


        #endregion


        #region System.Object Overrides

        /// <summary>
        /// Gets a hash code for this object.
        /// </summary>
        /// <returns>int</returns>
        public override int GetHashCode()
        {
            // Hashes are combined with XOR, so swapping Name and Member gives the same hash, and
            // equal Name and Member give 0.
            var h1 = DataHelpers.ComputeStringHash(this.Name);
            var h2 = DataHelpers.ComputeStringHash(this.Member);
            return h1 ^ h2;
        }



        #endregion

    }
}
