/*
 * Copies a text file into a new file character by character, turning each '.' into ',' and
 * counting the swaps. Reading stops only when ReadChar throws EndOfStreamException, whose handler
 * prints the count, and the finally block closes both streams.
 */
using System;
using System.IO;

namespace subCar
{
    class Program
    {
        static void Main(string[] args)
        {
            FileStream fsIn = new FileStream("pippo.txt", FileMode.Open, FileAccess.Read);
            FileStream fsOut = null;
            int conta = 0;

            try
            {
                fsOut = new FileStream("dati.xls", FileMode.Create, FileAccess.Write);
                Console.WriteLine("File Aperto");
                BinaryReader br = new BinaryReader(fsIn);
                BinaryWriter bw = new BinaryWriter(fsOut);
                char c = '\0';
                
                c = br.ReadChar();
                // The loop never ends normally; end of input surfaces as the exception.
                while (true)
                {
                    //Quando trova il punto decimale lo trasforma in virgola e aumenta il contatore
                    if (c == '.') 
                    {
                        c = ',';
                        conta++;
                    }
                    bw.Write(c);
                    c = br.ReadChar();
                }     
            }
            catch (EndOfStreamException)
            {
                Console.WriteLine("Finito! " + conta + " occorrenze trovate e sostituite\n File dati.xls creato.");
                
            } finally {
                fsIn.Close();
                // The output stream is null if its creation failed, so it is closed only if it was
                // opened.
                fsOut?.Close();
            }
           
        }
    }
}
