/*
 * Stand-in for the Windows spooler API (winspool.drv) on Linux: the calls RawPrinterHelper makes
 * to send a RAW document to a printer. The document's bytes are kept until EndDocPrinter, which
 * hands them to CUPS with `lp -d NAME -o raw` and fails when lp fails. OpenPrinterA fails for a
 * printer that CUPS does not know (`lpstat -p NAME`).
 * Build: gcc -shared -fPIC -o libwinspool.so winspool.c
 */
#include <errno.h>
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

extern char **environ;

typedef struct {
	char *pDocName;
	char *pOutputFile;
	char *pDatatype;
} DOC_INFO_1A;

typedef struct {
	char *name;
	char *docName;
	char *data;
	size_t size;
	FILE *document;
} printer;

/* Runs argv with stdout and stderr to /dev/null and, when input is given, input on stdin;
 * answers the exit status, or -1 when it could not run. */
static int run(char *const argv[], const char *input, size_t size)
{
	int fds[2] = { -1, -1 };
	posix_spawn_file_actions_t actions;
	pid_t pid;
	int status = -1;
	if (input && pipe(fds) != 0)
		return -1;
	posix_spawn_file_actions_init(&actions);
	if (input) {
		posix_spawn_file_actions_adddup2(&actions, fds[0], 0);
		posix_spawn_file_actions_addclose(&actions, fds[1]);
	}
	posix_spawn_file_actions_addopen(&actions, 1, "/dev/null", 1, 0);
	posix_spawn_file_actions_adddup2(&actions, 1, 2);
	if (posix_spawnp(&pid, argv[0], &actions, NULL, argv, environ) != 0)
		pid = -1;
	posix_spawn_file_actions_destroy(&actions);
	if (input) {
		close(fds[0]);
		while (pid > 0 && size > 0) {
			ssize_t n = write(fds[1], input, size);
			if (n <= 0)
				break;
			input += n;
			size -= n;
		}
		close(fds[1]);
	}
	if (pid > 0 && waitpid(pid, &status, 0) == pid)
		return WIFEXITED(status) ? WEXITSTATUS(status) : -1;
	return -1;
}

int OpenPrinterA(const char *name, void **handle, void *defaults)
{
	char *argv[] = { "lpstat", "-p", (char *)name, NULL };
	printer *p;
	if (!name || run(argv, NULL, 0) != 0) {
		errno = ENOENT;
		return 0;
	}
	p = calloc(1, sizeof(printer));
	p->name = strdup(name);
	*handle = p;
	return 1;
}

int StartDocPrinterA(void *handle, int level, DOC_INFO_1A *info)
{
	printer *p = handle;
	free(p->docName);
	p->docName = strdup(info && info->pDocName ? info->pDocName : "RAW Document");
	p->document = open_memstream(&p->data, &p->size);
	return p->document != NULL;
}

int StartPagePrinter(void *handle)
{
	return ((printer *)handle)->document != NULL;
}

int WritePrinter(void *handle, const void *bytes, int count, int *written)
{
	printer *p = handle;
	*written = p->document ? (int)fwrite(bytes, 1, count, p->document) : 0;
	return *written == count;
}

int EndPagePrinter(void *handle)
{
	return ((printer *)handle)->document != NULL;
}

int EndDocPrinter(void *handle)
{
	printer *p = handle;
	char *argv[] = { "lp", "-d", p->name, "-t", p->docName, "-o", "raw", NULL };
	int status;
	if (!p->document)
		return 0;
	fclose(p->document);
	p->document = NULL;
	status = run(argv, p->data, p->size);
	free(p->data);
	p->data = NULL;
	if (status != 0) {
		errno = EIO;
		return 0;
	}
	return 1;
}

int ClosePrinter(void *handle)
{
	printer *p = handle;
	if (p->document)
		fclose(p->document);
	free(p->data);
	free(p->docName);
	free(p->name);
	free(p);
	return 1;
}
