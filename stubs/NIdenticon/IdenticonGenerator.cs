// Stand-in for the NIdenticon library, which no registry serves: an identicon (a picture made from a text's hash) of
// the size, blocks and background that the Authenticator asks for. The same text always gives the same picture.
using System.Drawing;
using System.Security.Cryptography;
using System.Text;

namespace NIdenticon;

/// <summary>Draws one block of an identicon in the given rectangle.</summary>
public delegate void BlockGenerator(Graphics graphics, Rectangle block, Brush foreground);

public class IdenticonGenerator
{
    /// <summary>The block forms: a filled block, its left and right halves, and its upper and lower triangles.</summary>
    public static readonly BlockGenerator[] DefaultBlockGeneratorsConfig =
    [
        (g, r, b) => g.FillRectangle(b, r),
        (g, r, b) => g.FillRectangle(b, r.X, r.Y, Math.Max(1, r.Width / 2), r.Height),
        (g, r, b) => g.FillRectangle(b, r.X + r.Width / 2, r.Y, r.Width - r.Width / 2, r.Height),
        (g, r, b) => g.FillPolygon(b, [new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Left, r.Bottom)]),
        (g, r, b) => g.FillPolygon(b, [new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom)]),
    ];

    private int _width = 64, _height = 64, _horizontalBlocks = 4, _verticalBlocks = 4;
    private Color _background = Color.White;
    private BlockGenerator[] _generators = DefaultBlockGeneratorsConfig;

    public IdenticonGenerator WithSize(int width, int height) { _width = width; _height = height; return this; }

    public IdenticonGenerator WithBlocks(int horizontal, int vertical) { _horizontalBlocks = horizontal; _verticalBlocks = vertical; return this; }

    public IdenticonGenerator WithBackgroundColor(Color color) { _background = color; return this; }

    public IdenticonGenerator WithBlockGenerators(BlockGenerator[] generators) { _generators = generators; return this; }

    /// <summary>The identicon of a text: the hash gives the colour, and for each block whether it is drawn and its form.</summary>
    public Bitmap Create(string value)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(value));
        var bitmap = new Bitmap(_width, _height);
        using var graphics = Graphics.FromImage(bitmap);
        using var brush = new SolidBrush(Color.FromArgb(hash[0], hash[1], hash[2]));
        graphics.Clear(_background);
        int blockWidth = _width / _horizontalBlocks, blockHeight = _height / _verticalBlocks;
        for (int y = 0, i = 3; y < _verticalBlocks; y++)
        {
            for (int x = 0; x < _horizontalBlocks; x++, i++)
            {
                byte b = hash[i % hash.Length];
                if ((b & 1) != 0)
                {
                    _generators[(b >> 1) % _generators.Length](graphics, new Rectangle(x * blockWidth, y * blockHeight, blockWidth, blockHeight), brush);
                }
            }
        }
        return bitmap;
    }
}
