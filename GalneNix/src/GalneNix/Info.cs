/*
 * Holds one project information item as four string properties, with no logic of its own.
 */
namespace GalneNix
{
    /// <summary>
    /// 工程信息的一项：显示名、字段、默认值、是否必填
    /// </summary>
    public class Info
    {
        public string Name { get; set; }

        public string Filed { get; set; }

        public string Defaultvalue { get; set; }

        public string Isbt { get; set; }
    }
}
