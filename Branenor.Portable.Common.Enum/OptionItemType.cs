using System;

namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Values skip 3, and TextAccount takes 6 after TextOne. default(OptionItemType) is 0, which
    /// names no member.
    /// </summary>
    public enum OptionItemType
    {
        Text = 1,
        TextDetail = 2,
        TextRadio = 4,
        TextOne = 5,
        TextAccount,
        // OptionItem draws these: a link row (arrow), a row with its value and an arrow, a check box.
        Link = Text,
        LabelLink = TextDetail,
        CheckBox = TextRadio,
        Switch = 7,
        ContactLabelLink = 8,
        // The pages' names for the rows they build.
        GotoNextPage = Link,
        NavigateDisclosure = Link,
        NormalCell = Link,
        indicator = Link,
        WhiteList = Link,
        Content = LabelLink,
        ValueGotoNextPage = LabelLink
    }
}
