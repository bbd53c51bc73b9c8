using System;

namespace OCalcLE_ServerControl.ServiceReference1
{
    // The online LE service's data, as the wrappers read it. The service's address and operations are not in the
    // project, so only these records are here.

    public class Customer
    {
        public string CompanyName { get; set; }
        public string CorporatePhone { get; set; }
        public int PrimaryCollectorId { get; set; }
        public int SecondaryCollectorId { get; set; }
        public int Credits { get; set; }
    }

    public class Collector
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Telephone { get; set; }
    }

    public class Project
    {
        public string ProjectName { get; set; }
        public string ProjectStatus { get; set; }
    }

    public class Schema
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public DateTime Date { get; set; }
        public string Status { get; set; }
    }

    public class Analysis
    {
        public string StructureId { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? DownloadedDate { get; set; }
    }
}
