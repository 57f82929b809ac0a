/*
 * Turns a downloaded list into a deduplicated zip archive through two command-line actions. The
 * download action keeps a local JSON copy of the list, fetching a new one when none exists or the
 * existing file predates today. It then passes that file to the read action. The read action loads
 * the entries, removes duplicates and writes the result to asp.zip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PowerArgs;
using Telbezo.Data.Medi;
using Telbezo.Medi.Asp;

namespace Telbezo.Medi {
    [ArgExceptionBehavior(ArgExceptionPolicy.StandardExceptionHandling)]
    class ProgramArgs {
        [ArgActionMethod, ArgDescription("Reads asp list")]
        public async Task ReadAsp(string fileName) {
            System.Console.WriteLine("Reading " + fileName + "...");
            var d = await AspReader.Read(fileName);
            // Entries are grouped by Bezeichnung joined with Display, and all but the first of
            // each group are marked for removal. The final ToArray lets the loop below change
            // d.Entries without enumerating it.
            var redundantEntries = d.Entries.GroupBy(x => x.Bezeichnung + x.Display).Where(x => x.Count() > 1).ToArray().SelectMany(x => x.Skip(1)).ToArray();
            foreach (var entry in redundantEntries)
                d.Entries.Remove(entry);
            System.Console.Write("Writing asp.zip");
            await AspReader.Write(d, "asp.zip", "AspListe.dat");
        }

        [ArgActionMethod, ArgDescription("Downloads and reads asp list")]
        public async Task Asp() {
            System.Console.WriteLine("Creating Asp.zip");
            string fileName = "CodeSystem-asp-liste.4.fhir.json";
            // Only a file last written before today's midnight is deleted and fetched again, so it
            // is downloaded at most once a day.
            if (System.IO.File.Exists(fileName) && System.IO.File.GetLastWriteTime(fileName) < System.DateTime.Today)
                System.IO.File.Delete(fileName);
            if (!System.IO.File.Exists(fileName)) {
                System.Console.WriteLine("Downloading CodeSystem-asp-liste.4.fhir.json...");
                using (HttpClient client = new HttpClient()) {
                    System.IO.Stream s = await client.GetStreamAsync("https://gitlab.com/elga-gmbh/termgit/-/raw/0f211c8f30f588737ceca10b4100edf56763c6dc/terminologies/CodeSystem-asp-liste/CodeSystem-asp-liste.4.fhir.json");
                    using (StreamWriter file = System.IO.File.CreateText(fileName)) {
                        await s.CopyToAsync(file.BaseStream);
                        file.Close();
                    }
                }
            }
            await ReadAsp(fileName);
        }
    }
}
