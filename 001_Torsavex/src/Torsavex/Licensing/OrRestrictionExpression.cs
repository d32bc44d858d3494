/*
 * Holds two required restriction operands and an optional third, and on request groups them into
 * one AndRestrictionExpression wrapped in a NoneRestriction.
 */
using System;

namespace Torsavex.Licensing
{
	internal sealed class OrRestrictionExpression : RestrictionExpression
	{
		public OrRestrictionExpression(RestrictionOperand first, RestrictionOperand second) : this(first, second, null)
		{
		}


		/// <summary>
		/// A null first or second throws ArgumentNullException, while third may be null, as the
		/// two-argument constructor passes.
		/// </summary>
		public OrRestrictionExpression(RestrictionOperand first, RestrictionOperand second, RestrictionOperand third)
		{
			if (first == null)
			{
				throw new ArgumentNullException("first");
			}

			if (second == null)
			{
				throw new ArgumentNullException("second");
			}

			this.first = first;
			this.second = second;
			this.third = third;
		}
		
		public override LicenseRestriction GetPermissions()
		{
			AndRestrictionExpression expressions = new AndRestrictionExpression(new RestrictionExpression[]
			{
				this.first,
				this.second
			});


			// A null third is left out, so the group then holds only first and second.
			if (this.third != null)
			{
				expressions.Update(new RestrictionExpression[]
				{
					this.third
				});
			}


			return new NoneRestriction(expressions);
		}
		private RestrictionOperand first;
		private RestrictionOperand second;
		private RestrictionOperand third;
	}
}
