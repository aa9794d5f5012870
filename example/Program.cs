// The library's one short example: `dotnet run --project example -- URL`, against the ERP server
// (or its stand-in, see README.md) at URL.
using System;
using System.IO;
using System.Linq;
using Client.Services;
using Common.Helper;
using Common.Model;
using Common.Model.Filter;
using Common.Service.ServiceModel.Avvisi;
using Common.Service.ServiceModel.LettureIa;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Without a URL the program prints its usage and exits with code 2.
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- URL");
                return 2;
            }
            // Every call below goes to the server at this address.
            var service = new Service(args[0]);

            service.AddOrUpdateNation(new NationModel { Description = "Italia" });
            NationModel[] nazioni = service.GetNations(new NationsFilter());
            // A null array means the call got no answer and is printed as such, not as an empty
            // list.
            Console.WriteLine("Nazioni: " + (nazioni == null ? "nessuna risposta" : string.Join(", ", nazioni.Select(s => s.ID + " " + s.Description))));

            // The out string carries the failure text; the response may be null, so the loop falls
            // back to an empty array.
            GetAvvisiResponse avvisi = service.GetAvvisi(true, false, out string problema);
            if (problema != null) Console.WriteLine("Avvisi: " + problema);
            foreach (AvvisoModel a in avvisi?.Avvisi ?? new AvvisoModel[0])
                Console.WriteLine("Avviso " + a.Tipo + " (" + a.Livello + "): " + a.Esempio);

            ChiediAssistenteIaResponse risposta = service.ChiediAssistenteIa(new ChiediAssistenteIaRequest
            {
                IdOperazione = Guid.NewGuid(),
                Domanda = "Come sono andate le vendite a novembre?"
            });
            // Esito chooses between the answer text and the reason for failure.
            Console.WriteLine("Assistente: " + (risposta.Esito ? risposta.Risposta : risposta.Motivo));

            AnalisiIaModel analisi = risposta.AnalisiFatte?.FirstOrDefault();
            // With no analysis in the answer, the program ends successfully without exporting
            // anything.
            if (analisi == null) return 0;
            // The same problema variable is reused for this call's failure text.
            TabellaIa[] tabelle = service.EsportaAnalisiIa(new[] { analisi }, out problema);
            if (tabelle == null)
            {
                Console.WriteLine("Analisi: " + problema);
                // A failed export is reported but still exits with code 0.
                return 0;
            }
            // The file name comes from the analysis title and the Excel format; the relative name
            // means the file is written to the working directory, and its full path is printed.
            string nome = FileAssistenteIa.NomeFile(analisi.Titolo, FileAssistenteIa.Excel);
            File.WriteAllBytes(nome, FileAssistenteIa.Contenuto(new FileIa { Nome = nome, Formato = FileAssistenteIa.Excel }, tabelle));
            Console.WriteLine("Tabelle scritte in " + Path.GetFullPath(nome));
            return 0;
        }
    }
}
