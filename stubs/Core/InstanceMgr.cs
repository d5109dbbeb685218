// Stand-in for the maker's GalraNo.Core.InstanceMgr: it only names the client program.
namespace GalraNo.Core
{
    /// <summary>
    /// The client program that a database connection belongs to.
    /// </summary>
    public class InstanceMgr
    {
        private string m_name;

        public InstanceMgr(string name)
        {
            this.m_name = name;
        }

        public string Name
        {
            get { return this.m_name; }
        }
    }
}
