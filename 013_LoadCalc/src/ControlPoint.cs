#region Using Directives


#endregion

namespace LoadCalc
{
	/// <summary>
	/// A named point at a distance in feet with a height specification. Copy builds an independent
	/// point, and serialization hands the height to its own Save and Restore.
	/// </summary>
	public class ControlPoint : Serializer
	{
		public string Name { get; set; }
		public double DistanceFt { get; set; }
		public HeightSpecification Height;


		public ControlPoint()
		{
			this.Name = string.Empty;
			this.DistanceFt = 0.0;
			this.Height = new HeightSpecification();
		}


		public ControlPoint Copy()
		{
			ControlPoint newPoint = new ControlPoint();

			newPoint.Name = this.Name;
			newPoint.DistanceFt = this.DistanceFt;
			// The height goes through its own Copy instead of sharing this point's reference.
			newPoint.Height = this.Height.Copy();

			return newPoint;
		}


		public override void SaveChildren(SerializationWriter pWriter)
		{
			this.Height.Save(pWriter);
		}

		public override void RestoreChildren(SerializationReader pReader)
		{
			this.Height.Restore(pReader);
		}

	}
}
