// Stand-in for the maker's framework (GALREVAN.Framework.Entities): the interfaces the models implement and the shared value types.
using System.Collections.Generic;

namespace GALREVAN.Framework.Entities
{
    public interface INameEntity
    {
        string Name { get; set; }
    }

    public interface ITitleEntity
    {
        string Title { get; set; }
    }

    public interface IIsActiveEntity
    {
        bool IsActive { get; set; }
    }

    public interface IOrderEntity
    {
        int? Order { get; set; }
    }

    public interface ILabelObjectsEntity
    {
        List<LabelsObj> LabelsObjs { get; set; }
    }

    public interface IImageEntity
    {
        string ImageUrl { get; set; }
    }

    public interface IMetadataContent
    {
        string MetadataContent { get; set; }
    }

    public interface IMetadataContentObjs
    {
        List<MetadataValue> MetadataContentObjs { get; set; }
    }

    public class LabelsObj
    {
        public string Name { get; set; }
    }

    public class MetadataValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
