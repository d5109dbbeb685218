// Stand-in for the maker's GalraNo.Data.SmartParam.
namespace GalraNo.Data
{
    /// <summary>
    /// One named SQL parameter.
    /// </summary>
    public class SmartParam
    {
        private string m_name;
        private object m_value;

        public SmartParam(string name, object value)
        {
            this.m_name = name;
            this.m_value = value;
        }

        public string Name
        {
            get { return this.m_name; }
        }

        public object Value
        {
            get { return this.m_value; }
        }
    }
}
