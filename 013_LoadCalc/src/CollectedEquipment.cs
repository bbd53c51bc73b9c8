/*
 * Holds one collected piece of equipment: type and size keys, a count, a bearing in degrees, owner
 * and auxiliary text, and a height. An entry is built empty, from a load case equipment template
 * with a count of 1 and the template's default height, or as a copy of another entry. TestValid
 * checks the keys and count against a load case. SaveChildren and RestoreChildren pass only the
 * height specification to its own Save and Restore. The bearing helpers keep angles in [0, 360)
 * degrees or [0, 2π) radians.
 */
#region Using Directives

using System;

#endregion

namespace LoadCalc
{
	public class CollectedEquipment : Serializer
	{
		public string EquipmentTypeKey { get; set; }
		public string EquipmentSizeKey { get; set; }
		public int Count { get; set; }
		public double BearingDeg { get; set; }
		public string Owner { get; set; }
		public string Aux { get; set; }
		/// <summary>
		/// Every constructor writes into this per-instance object field by field, so an entry never
		/// holds the template's or the original's height object.
		/// </summary>
		public HeightSpecification HeightSpecification = new HeightSpecification();


		public CollectedEquipment()
		{
			this.EquipmentTypeKey = string.Empty;
			this.EquipmentSizeKey = string.Empty;
			this.Count = 0;
			this.BearingDeg = 0.0;
			this.Owner = string.Empty;
			this.Aux = string.Empty;
		}


		public CollectedEquipment(LoadCase.EquipmentTemplate pTemplate)
		{
			this.EquipmentTypeKey = pTemplate.Parent.Name;
			this.EquipmentSizeKey = pTemplate.SizeKey;
			this.Count = 1;
			this.BearingDeg = 0.0;
			this.HeightSpecification.DistanceInInches = pTemplate.DefaultHeight.DistanceInInches;
			this.HeightSpecification.Type = pTemplate.DefaultHeight.Type;
			this.Owner = string.Empty;
			this.Aux = string.Empty;
		}


		public CollectedEquipment(CollectedEquipment pOriginal)
		{
			this.EquipmentTypeKey = pOriginal.EquipmentTypeKey;
			this.EquipmentSizeKey = pOriginal.EquipmentSizeKey;
			this.Count = pOriginal.Count;
			this.BearingDeg = pOriginal.BearingDeg;
			this.HeightSpecification.DistanceInInches = pOriginal.HeightSpecification.DistanceInInches;
			this.HeightSpecification.Type = pOriginal.HeightSpecification.Type;
			this.Owner = pOriginal.Owner;
			this.Aux = pOriginal.Aux;
		}


		/// <summary>
		/// Throws an exception if any of the properties contain invalid information...
		/// </summary>
		public void TestValid(LoadCase pLoadCase)
		{
			LoadCase.EquipmentTemplateCollection aTemplateCol;
			// The null test comes first, and TryGet must succeed, because aTemplateCol is filled
			// here and used by the size check below. The size key is only checked inside the
			// resolved type.
			if ((this.EquipmentTypeKey == null) || (!pLoadCase.AvailableEquipment.TryGet(this.EquipmentTypeKey, out aTemplateCol)))
				throw new Exception("EquipmentTypeKey invalid");
			if ((this.EquipmentSizeKey == null) || (!aTemplateCol.ContainsKey(this.EquipmentSizeKey)))
				throw new Exception("EquipmentSizeKey invalid");
			// An entry made by the default constructor has Count 0, so it fails this check until a
			// count is set.
			if (this.Count < 1)
				throw new Exception("Equipment count invalid");
		}


		/// <summary>
		/// Rotates the bearing by pLOL degrees, rounds to one decimal place and wraps the result
		/// into [0, 360).
		/// </summary>
		public void SetLOL(double pLOL)
		{
			this.BearingDeg = Math.Round(this.BearingDeg + pLOL, 1);

			// A loop rather than a single add, so offsets of several full turns still land in
			// range, e.g. -725.0 becomes 355.0.
			while (this.BearingDeg < 0.0)
				this.BearingDeg += 360.0;

			while (this.BearingDeg >= 360.0)
				this.BearingDeg -= 360.0;

			// Rounding again removes subtraction noise: 350.0 + 15.3 gives 365.3, and 365.3 -
			// 360.0 is not exactly 5.3 in double, so it is rounded back to 5.3.
			this.BearingDeg = Math.Round(this.BearingDeg, 1);
		}


		public override string ToString()
		{
			return (this.EquipmentTypeKey + " - " + this.EquipmentSizeKey);
		}

		public override void SaveChildren(SerializationWriter pWriter)
		{
			this.HeightSpecification.Save(pWriter);
		}

        public override void RestoreChildren(SerializationReader pReader)
        {
            this.HeightSpecification.Restore(pReader);
        }


		/// <summary>
		/// Converts the bearing without changing it, e.g. 90 degrees gives π/2. The loops also wrap
		/// a BearingDeg that was assigned directly outside [0, 360).
		/// </summary>
		public double BearingRadians()
		{
			double aValue = this.BearingDeg * Math.PI / 180.0;

            while (aValue < 0.0)
                aValue += 2 * Math.PI;

            while (aValue >= 2.0 * Math.PI)
                aValue -= 2.0 * Math.PI;

			return aValue;
		}

	}
}
