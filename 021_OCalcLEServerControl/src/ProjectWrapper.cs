namespace OCalcLE_ServerControl
{
    /// <summary>
    /// Presents a service project for binding; the stored form is not read by any member shown
    /// here.
    /// </summary>
    public class ProjectWrapper
    {
        // the project
        public ServiceReference1.Project cProject;
        //the server manager user control
        private ServerManagerUserControl cForm;

        // constructor
        public ProjectWrapper(ServiceReference1.Project pProject, ServerManagerUserControl pForm)
        {
            cForm = pForm;
            // store the project
            cProject = pProject;
        }

        /// <summary>
        /// Gets the project name from the wrapper
        /// </summary>
        public string Project_Name
        {
            get
            {
                return cProject.ProjectName;
            }
        }

        /// <summary>
        /// Lets list controls without a display member show the project name instead of the type
        /// name.
        /// </summary>
        public override string ToString()
        {
            return Project_Name;
        }

        public string Project_Status
        {
            get
            {
                return cProject.ProjectStatus;
            }
        }
    }
}
