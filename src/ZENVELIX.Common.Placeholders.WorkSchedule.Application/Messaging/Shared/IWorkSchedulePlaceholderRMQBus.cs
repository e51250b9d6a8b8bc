/*
 * Marks a second MassTransit bus, so it resolves apart from the default IBus.
 */
using MassTransit;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging.Shared
{
    public interface IWorkSchedulePlaceholderRMQBus : IBus
    {
    }
}
