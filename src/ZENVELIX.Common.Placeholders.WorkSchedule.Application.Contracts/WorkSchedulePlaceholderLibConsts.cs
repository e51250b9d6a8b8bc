/*
 * Holds the remote service name and the module name, which share one string value.
 */
namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts
{
    public class WorkSchedulePlaceholderLibConsts
    {
        public const string RemoteServiceName = "WorkSchedulePlaceholderLib";

        public const string ModuleName = "WorkSchedulePlaceholderLib";
    }
}
