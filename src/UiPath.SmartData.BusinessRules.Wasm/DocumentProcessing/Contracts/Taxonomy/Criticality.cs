/*
 * Two levels, Must and Should, numbered from 1, so zero has no member.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

public enum Criticality
{
    Must = 1,
    Should = 2
}
