/*
 * Edit state of a form: unknown, adding a new record, or editing one.
 */
namespace Jaldeto.WipClient
{
    enum FormEditMode
    {
        Unknown,
        NewRecord,
        EditRecord
    }
}
