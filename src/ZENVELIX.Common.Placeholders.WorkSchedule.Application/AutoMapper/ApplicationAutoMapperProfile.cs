/*
 * Declares the map from WorkSchedulePlaceholderEntity to WorkSchedulePlaceholderDto. ReverseMap
 * adds the DTO-to-entity direction that CreateAsync and UpdateAsync depend on.
 */
using AutoMapper;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.AutoMapper
{
    public class ApplicationAutoMapperProfile : Profile
    {
        public ApplicationAutoMapperProfile()
        {
            CreateMap<WorkSchedulePlaceholderEntity, WorkSchedulePlaceholderDto>().ReverseMap();
        }
    }
}
