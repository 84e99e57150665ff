/// <summary>
/// Short story 8: as short story 2, with its own talk table.
/// </summary>
public class Profile8 : Profile2
{
}
