// Stand-in for the enums of the maker's ZENVELIX.Common package, which no registry serves:
// only the types that this library names.
namespace ZENVELIX.Common.Enums.Shared
{
    public enum WeekdaysEnum { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }

    public enum WorkScheduleTypeEnum { Fixed, Flexible, Shift }
}
