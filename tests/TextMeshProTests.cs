/*
 * Starts the TextMeshPro example scenes and checks what Benchmark03 spawns for its spawn-type and
 * count arguments, and how the InputFields scene filters and formats typed text.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class TextMeshProTests
{
    static readonly Color32 Yellow = new Color32(255, 255, 0, 255);

    [Fact]
    public void Benchmark03_spawns_twelve_TextMeshPro_objects_at_the_origin()
    {
        // With no arguments the scene spawns twelve TextMeshPro objects.
        Host.Start("Benchmark03");

        var texts = Engine.Objects.Select(go => go.GetComponent<TextMeshPro>()).Where(text => text != null).ToList();

        Assert.Equal(12, texts.Count);
        Assert.All(texts, text => Assert.Equal(("@", 96f, TextAlignmentOptions.Center, Yellow, default(Vector3)), (text.text, text.fontSize, text.alignment, text.color, text.transform.position)));
    }

    [Fact]
    public void Benchmark03_spawn_type_1_makes_TextMesh_objects_with_the_fonts_material()
    {
        // The arguments select spawn type 1 and a count of 3.
        Host.Start("Benchmark03", "1", "3");

        var font = Engine.Objects.Single(go => go.name == "Benchmark03").GetComponent<TMPro.Examples.Benchmark03>().TheFont;
        var meshes = Engine.Objects.Select(go => go.GetComponent<TextMesh>()).Where(mesh => mesh != null).ToList();
        Assert.Equal(3, meshes.Count);
        Assert.All(meshes, mesh => Assert.Equal(("@", 96, TextAnchor.MiddleCenter, Yellow, font, font.material), (mesh.text, mesh.fontSize, mesh.anchor, mesh.color, mesh.font, mesh.GetComponent<Renderer>().sharedMaterial)));

        // A count of 0 leaves only the Benchmark03 object itself.
        Host.Start("Benchmark03", "0", "0");
        Assert.Single(Engine.Objects);
    }

    [Fact]
    public void The_digit_field_keeps_digits_only()
    {
        Host.Start("InputFields");

        Play.Do("type DigitTXT 4a2");

        // The letter is dropped, and the shown text ends with a zero-width space.
        Assert.Equal("42\u200B", Play.Text("DigitTXT"));
    }

    [Fact]
    public void The_phone_field_formats_ten_digits()
    {
        Host.Start("InputFields");

        // The caret ends at 14, the length of "(123) 456-7890".
        Assert.Contains("(caret 14)", Play.Do("type PhoneTXT 1234567890"));

        Assert.Equal("(123) 456-7890\u200B", Play.Text("PhoneTXT"));
    }

    [Fact]
    public void The_phone_field_refuses_letters_and_digits_past_a_full_number()
    {
        Host.Start("InputFields");

        Play.Do("type PhoneTXT 12x3");
        // The x is refused, so three digits give "(123) ".
        Assert.Equal("(123) \u200B", Play.Text("PhoneTXT"));

        // The eleventh digit is refused once ten are in place.
        Play.Do("type PhoneTXT 12345678901");
        Assert.Equal("(123) 456-7890\u200B", Play.Text("PhoneTXT"));
    }
}
