/*
 * Message types that each wrap one WorkSchedulePlaceholderDto. The two Eto types go out after a
 * save.
 */
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules;


namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging
{
    public class CreateWorkSchedulePlaceholderEto
    {
        public WorkSchedulePlaceholderDto WorkSchedulePlaceholder { get; set; }
    }
    public class UpdateWorkSchedulePlaceholderEto
    {
        public WorkSchedulePlaceholderDto WorkSchedulePlaceholder { get; set; }
    }
    /// <summary>
    /// The SubscribedEvent types are published on the local bus by the consumers, after a received
    /// Eto has been applied.
    /// </summary>
    public class WorkSchedulePlaceholderCreateSubscribedEvent
    {
        public WorkSchedulePlaceholderDto WorkSchedulePlaceholder { get; set; }
    }
    public class WorkSchedulePlaceholderUpdateSubscribedEvent
    {
        public WorkSchedulePlaceholderDto WorkSchedulePlaceholder { get; set; }
    }
}
