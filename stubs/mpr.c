/* Stand-in for Windows' mpr.dll, for running under Mono on Linux: no drive is really mapped.
 * It keeps the table of connected drives in the file named by MPR_CONNECTIONS (default
 * mpr-connections.txt in the working directory), one line a connection:
 * local name, remote name, user name, password, flags, tab-separated. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_ACCESS_DENIED 5
#define ERROR_ALREADY_ASSIGNED 85
#define ERROR_NOT_CONNECTED 2250

typedef struct {
	int dwScope, dwType, dwDisplayType, dwUsage;
	const char *lpLocalName, *lpRemoteName, *lpComment, *lpProvider;
} NETRESOURCE;

static const char *table(void)
{
	const char *file = getenv("MPR_CONNECTIONS");
	return file && *file ? file : "mpr-connections.txt";
}

static const char *text(const char *s)
{
	return s ? s : "";
}

/* Writes the table back without the line of name, when drop is set; returns whether it was listed. */
static int listed(const char *name, int drop)
{
	char line[4096], *rest = NULL;
	size_t size = 0, length = strlen(text(name));
	int found = 0;
	FILE *in = fopen(table(), "r"), *out = open_memstream(&rest, &size);
	if (in) {
		while (fgets(line, sizeof line, in)) {
			if (strncmp(line, text(name), length) == 0 && line[length] == '\t')
				found = 1;
			else
				fputs(line, out);
		}
		fclose(in);
	}
	fclose(out);
	if (found && drop && (out = fopen(table(), "w"))) {
		fputs(rest, out);
		fclose(out);
	}
	free(rest);
	return found;
}

int WNetAddConnection2(NETRESOURCE *resource, const char *password, const char *username, int flags)
{
	FILE *out;
	if (listed(resource->lpLocalName, 0))
		return ERROR_ALREADY_ASSIGNED;
	if (!(out = fopen(table(), "a")))
		return ERROR_ACCESS_DENIED;
	fprintf(out, "%s\t%s\t%s\t%s\t%d\n", text(resource->lpLocalName), text(resource->lpRemoteName),
		text(username), text(password), flags);
	fclose(out);
	return 0;
}

int WNetCancelConnection2(const char *name, int flags, int force)
{
	return listed(name, 1) ? 0 : ERROR_NOT_CONNECTED;
}
