/*
 * Checks the binary patcher on a small fixed pair of texts. Apply feeds the ASCII bytes of Old and
 * a patch to BinaryPatchUtility.Apply and reads the output back as ASCII text. One test expects
 * New from the full patch; the other expects any exception once the patch is cut short.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

public class UpdateTests
{
    internal const string Old = "The quick brown fox jumps over the lazy dog.\n"
        + "The quick brown fox jumps over the lazy dog.\n"
        + "The quick brown fox jumps over the lazy dog.\n";

    internal const string New = "The quick brown cat jumps over the lazy dog!\n"
        + "The quick brown cat jumps over the lazy dog!\n"
        + "and then some new text\n";

    // Made by the bsdiff tool from Old to New.
    internal const string Patch = "QlNESUZGNDAvAAAAAAAAADIAAAAAAAAAcQAAAAAAAABCWmg5MUFZJlNZx2nybAAACPIASAAAIAABAEAgADDNAMGhjJMfF3JFOFCQx2nybEJaaDkxQVkmU1kBu2D3AAAAYADABgQAGAYgADEMCBKAepe8WAJiL4u5IpwoSADdsHuAQlpoOTFBWSZTWU9hRXYAAANRgAAQYAAmQ4zAIAAxAAAGppo09GiJ4mzAeq2QilbYw4Pi7kinChIJ7CiuwA==";

    private static string Apply(byte[] patch)
    {
        using (var oldStream = new MemoryStream(Encoding.ASCII.GetBytes(Old)))
        using (var output = new MemoryStream())
        {
            // The patch goes in as a factory that returns a new stream over the same bytes on each
            // call.
            BinaryPatchUtility.Apply(oldStream, () => new MemoryStream(patch), output);
            return Encoding.ASCII.GetString(output.ToArray());
        }
    }

    [Fact]
    public void ABsdiffPatchTurnsTheOldFileIntoTheNewOne()
    {
        Assert.Equal(New, Apply(Convert.FromBase64String(Patch)));
    }

    [Fact]
    public void ATruncatedPatchIsRefused()
    {
        var patch = Convert.FromBase64String(Patch);
        // Keeps only the first 40 bytes and drops the rest, so the patch ends partway through.
        Array.Resize(ref patch, 40);
        Assert.ThrowsAny<Exception>(() => Apply(patch));
    }
}
