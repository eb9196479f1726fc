/*
 * Command-line options for source folder, destination folder, culture and the overwrite flag.
 * Parse fills them through the CommandLine library's default parser and throws when parsing does
 * not succeed.
 */
namespace BelmeLor.Tool.RenteVio;

using global::CommandLine;
using Resources;
public class CommandLineOptions {
    [Option('L', "Cultue", Required = false, HelpText = "target culture", Default = null)]
    public string Culture { get; set; }

    [Option('S', "src", Required = false, HelpText = "source dicom folder", Default = null)]
    public string SourceFolder { get; set; }
    [Option('D', "dst", Required = false, HelpText = "destinaion  folder", Default = null)]
    public string DestinationFolder { get; set; }
    [Option('O', "disable overwrite", Required = false, HelpText = "disenable overwrite")]
    public bool DisableOverWrite { get; set; }

    public static CommandLineOptions Parse(string[] args) {
        CommandLineOptions options = new();
        // Parser.Default writes help and error text to the console itself.
        var result = Parser.Default.ParseArguments<CommandLineOptions>(args)
            .WithParsed(parsedValue => {
                options = parsedValue;
            });

        // NotParsed also covers help and version requests, so those throw here too, with the DI00
        // resource text.
        if (result.Tag == ParserResultType.NotParsed) {
            throw new Exception(Constants.DI00);
        }

        return options;
    }
}
