/// <summary>
/// Short story 6: as short story 2, with its own talk table.
/// </summary>
public class Profile6 : Profile2
{
}
