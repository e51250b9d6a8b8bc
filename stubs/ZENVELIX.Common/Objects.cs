// Stand-in for the objects of the maker's ZENVELIX.Common package, which no registry serves:
// only the types that this library names.
namespace ZENVELIX.Common.Objects.Shared
{
    public class NameProperty
    {
        public string Name { get; set; }
    }
}

namespace ZENVELIX.Common.Objects.Attendance.WorkSchedules.WorkArrangments
{
    public class WorkArrangement;
}
