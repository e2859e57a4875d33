using System;
using Fenromex.SP.Innovator.Bdc.PartBdcModel;

namespace Example
{
    /// <summary>
    /// Does SharePoint's part: lists every Part as indexing does, or reads one by its id as a profile page does.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Without arguments every Part is listed; otherwise only the first argument is used,
            // as a Part id.
            if (args.Length == 0)
            {
                foreach (PartEntity part in PartEntityService.ReadList())
                {
                    Print(part);
                }
                return;
            }
            PartEntity found = PartEntityService.ReadItem(args[0]);
            // ReadItem answers null, not an exception, for an id no Part has.
            if (found == null)
            {
                Console.WriteLine("No Part has the id {0}.", args[0]);
                return;
            }
            Print(found);
        }

        static void Print(PartEntity part)
        {
            Console.WriteLine(string.Join(" | ", part.id, part.item_number, part.name, part.revision, part.state, part.cost, part.created_by_id, part.created_on));
        }
    }
}
