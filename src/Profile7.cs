/// <summary>
/// Short story 7: as short story 2, with its own talk table.
/// </summary>
public class Profile7 : Profile2
{
}
