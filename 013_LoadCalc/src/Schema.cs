/*
 * Holds a whole calculation setup: load cases, wood and manufactured pole catalogs and a reference
 * catalog string, alongside its own Name, Date, SchemaID and StdWoodPoles attributes. Save writes
 * those attributes through Serializer's reflection and then the child collections inside the same
 * block. Restore reads them back in the same sequence, because the reader only moves forward.
 */
namespace LoadCalc
{
    public class Schema : Serializer
    {
        public LoadCaseCollection LoadCases = new LoadCaseCollection();
        public WoodPoleCollection WoodPoles = new WoodPoleCollection();
        public ManufacturedPoleCollection ManufacturedPoles = new ManufacturedPoleCollection();

        /// <summary>
        /// A field, not a property, so Serializer's reflection skips it; it is written explicitly
        /// in its own ReferenceCatalog block, and an empty value writes no attribute and restores
        /// as empty.
        /// </summary>
        public string cReferenceCatalog = string.Empty;

        #region props

        public string Name { get; set; }

        public System.DateTime Date { get; set; }

        public System.Guid SchemaID { get; set; }

        public string StdWoodPoles { get; set; }

        #endregion

        public Schema()
        {
            Name = string.Empty;
            StdWoodPoles = string.Empty;
            StdWoodPoles = "ANSI";
        }

        public override void SaveChildren(SerializationWriter pWriter)
        {
            LoadCases.Save(pWriter);
            WoodPoles.Save(pWriter);
            ManufacturedPoles.Save(pWriter);

            pWriter.StartBlock("ReferenceCatalog");
            pWriter.SetAttr("Base64", cReferenceCatalog);
            pWriter.EndBlock();
        }

        public override void RestoreChildren(SerializationReader pReader)
        {

            LoadCases.Restore(pReader);
            // For each case whose SameAs names another case that TryGet finds, its five Available
            // lists are set from that case; if the name is not found, the case keeps what it read.
            foreach (LoadCase lCase in this.LoadCases)
            {
                // Copy over the available items from the referenced load case.
                LoadCase lOriginal;
                if (lCase.SameAs != null)
                {
                    if (this.LoadCases.TryGet(lCase.SameAs, out lOriginal))
                    {
                        lCase.AvaliableSpans = lOriginal.AvaliableSpans;
                        lCase.AvaliableDrops = lOriginal.AvaliableDrops;
                        lCase.AvailableEquipment = lOriginal.AvailableEquipment;
                        lCase.AvailableGuys = lOriginal.AvailableGuys;
                        lCase.AvailableUserDefinedRecords = lOriginal.AvailableUserDefinedRecords;
                    }
                }
            }

            WoodPoles.Restore(pReader);
            ManufacturedPoles.Restore(pReader);

            while (pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != "ReferenceCatalog" )
            {
                pReader.Read();
            }
            this.cReferenceCatalog = pReader.GetAttr("Base64");

        }


    }
}
